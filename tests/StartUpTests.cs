/*
 * Covers app start-up and what the server handshake controls: sign-in, saving and loading the
 * profile, news, update prompts, gifts, ad pacing, analytics, push ids and scheduled
 * notifications. Tests reset the game through TestGame. StartWith, and the direct Scenes.Start
 * calls followed by two seconds of engine time, let a test pick GameSparks answers first by
 * pointing GAMESPARKS_DATA at a folder made by Answers. Relaunch keeps BAKLAVA_DATA through a
 * reset, so a second run reads what the first one saved. Answer builds typed GameSparks responses
 * so handlers can be called directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Baklava;
using ChartboostSDK;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;
using Xunit;

public class StartUpTests
{
	/// <summary>
	/// Read once when the class is first used, from gamesparks/HandShake.json in the output folder;
	/// tests edit this text to make changed answers.
	/// </summary>
	static readonly string HandShake = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "gamesparks", "HandShake.json"));

	/// <summary>A folder of GameSparks answers holding one file.</summary>
	static string Answers(string file, string json)
	{
		// A new GUID folder for each call keeps tests from sharing answers.
		string dir = Path.Combine(Path.GetTempPath(), "baklava-tests", "gs-" + Guid.NewGuid());
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, file), json);
		return dir;
	}

	static void StartWith(string answers)
	{
		TestGame.Reset();
		// Set after Reset, because Reset clears GAMESPARKS_DATA.
		Environment.SetEnvironmentVariable("GAMESPARKS_DATA", answers);
		Scenes.Start();
		// Two seconds of engine time cover sign-in and the handshake.
		Engine.Run(2f);
	}

	/// <summary>A new app run on the same data folder, not started yet.</summary>
	static void Relaunch()
	{
		// Read before Reset, which points BAKLAVA_DATA at a new folder and clears the shared
		// singletons; putting the value back lets the next start read the earlier saves.
		string data = Environment.GetEnvironmentVariable("BAKLAVA_DATA");
		TestGame.Reset();
		Environment.SetEnvironmentVariable("BAKLAVA_DATA", data);
	}

	static T Answer<T>(string key, object value) where T : GSTypedResponse, new()
	{
		T response = new T();
		// Writes the key into the response's inner BaseData.
		response.BaseData.BaseData[key] = value;
		return response;
	}

	[Fact]
	public void TheAppComesUpSignsInAndShowsTheNewsOnTheMap()
	{
		TestGame.Start();

		Assert.Equal("Map", UnityEngine.Application.loadedLevelName);
		Assert.True(GameSparks.Core.GS.Authenticated);
		Assert.True(HandShakeManager.shared.didReceiveHandShake);
		Assert.IsType<NewsPopup>(TestGame.Top());

		// Back on the map twice: no news or gifts again, and the map ad (firstShow 2) comes on the third try.
		for (int i = 0; i < 2; i++)
			TestGame.Do("tap UIController/LevelButtonPressed 1", "tap PlayButtonPressed", "wait 1", "back", "tap GiveUpButtonPressed", "wait 1");
		Assert.Equal("Map", UnityEngine.Application.loadedLevelName);
		Assert.Null(TestGame.Top());
		// Only one ad is shown, at MapScene.
		Assert.Equal(new[] { CBLocation.MapScene }, Chartboost.Shown);
	}

	[Fact]
	public void DeviceSignInLoadsTheProgressAndRetriesReceipts()
	{
		TestGame.Reset();
		// The answer holds 7 hard coins and two stars on level index 0, which the test expects to
		// unlock level index 1.
		Environment.SetEnvironmentVariable("GAMESPARKS_DATA", Answers("LoadProgress.json", "{\"hardCoins\":7,\"levels\":[{\"index\":0,\"stars\":2}]}"));
		// A saved pending receipt must be validated during start-up and then removed from the
		// list.
		UserData.current.pendingReceipts.Add(new UserData.PendingReceipt { receipt = "r1", productId = "p1" });
		UserData.current.Save();
		Scenes.Start();
		Engine.Run(2f);

		// The stand-in server makes the user id from the device id it was sent, hashed as Fox hashes it for the push id.
		Assert.True(TestGame.Logged("push id push-" + UserData.current.GetUserID().Substring(1)));
		Assert.StartsWith("u", UserData.current.GetUserID());
		Assert.Equal(7, UserData.current.hardCoins);
		Assert.True(UserData.current.IsLevelUnlocked(1));
		Assert.True(Unibiller.Initialised);
		Assert.True(FB.IsInitialized);
		Assert.True(TestGame.Logged("ValidateReceipt -> ok"));
		Assert.Empty(UserData.current.pendingReceipts);
	}

	[Fact]
	public void TheHandShakeAnswerIsApplied()
	{
		TestGame.Start();
		HandShakeManager handShake = HandShakeManager.shared;

		// These expected values come from HandShake.json.
		Assert.Equal(10, handShake.specialGift.hGain);
		Assert.Equal("handshake-player", handShake.specialGift.playerId);
		Assert.Equal(1, handShake.lastShownNewsId);
		Assert.False(handShake.shouldPromptUpdate);
		Assert.True(Chartboost.hasInterstitial(CBLocation.LevelWon));
		Assert.False(Chartboost.hasInterstitial(CBLocation.PauseMenuRestart));
		// The corner ad button shows CornerPromotion as the only ad.
		TestGame.Do("tap UIController/CornerAdButtonPressed");
		Assert.Equal(new[] { CBLocation.CornerPromotion }, Chartboost.Shown);
	}

	[Fact]
	public void TheMapPromptsTheUpdateShowsTheNewsAndGivesTheSpecialGift()
	{
		// Raises MinBuildVersion from 1 to 200; the text replace only works if the file spells the
		// key and spacing exactly this way.
		StartWith(Answers("HandShake.json", HandShake.Replace("\"MinBuildVersion\": 1", "\"MinBuildVersion\": 200")));

		// The update warning comes first, then the news, then the gift of 10 hard coins.
		Assert.IsType<WarningPopup>(TestGame.Top());
		TestGame.Do("tap OKButtonPressed");
		Assert.IsType<NewsPopup>(TestGame.Top());
		TestGame.Do("tap AgreeButtonPressed");
		Assert.IsType<HardCoinGiveAwayPopup>(TestGame.Top());
		TestGame.Do("tap CollectButtonPressed", "wait 1");
		Assert.Equal(10, UserData.current.hardCoins);

		Relaunch();
		// The shown news id survives a relaunch on the same data folder.
		Assert.Equal(1, HandShakeManager.shared.lastShownNewsId);
	}

	[Fact]
	public void ThePushIdIsSentEightSecondsAfterTheHandShake()
	{
		TestGame.Start();

		Assert.Single(FoxPlugin.PushSenderIds);
		Assert.False(TestGame.Logged("PushRegistrationRequest"));
		// Start has already run two seconds; seven more bring the engine to nine seconds.
		Engine.Run(7f);
		Assert.True(TestGame.Logged("PushRegistrationRequest -> ok"));
	}

	[Fact]
	public void PauseSavesTheProfileAndSchedulesNotificationsThatAStartClears()
	{
		TestGame.Start();
		// Gives level index 4 a one-star status won now, before the pause that schedules
		// notifications.
		UserData.current.levelStatuses[4] = new UserData.LevelStatus { starsGained = 1, firstWon = DateTime.UtcNow };
		TestGame.Do("tap UIController/LevelButtonPressed 1", "tap PlayButtonPressed", "wait 1");
		UserData.current.softCoins = 33;
		TestGame.Do("pause");
		// Pausing schedules three notifications with these request codes.
		Assert.Equal(new[] { 4301, 4302, 4303 }, EtceteraAndroid.ScheduledNotifications.ConvertAll(n => n.requestCode));

		// Copied because the reset in Relaunch clears the scheduled list.
		List<EtceteraAndroid.Notification> kept = new List<EtceteraAndroid.Notification>(EtceteraAndroid.ScheduledNotifications);
		Relaunch();
		// Puts the notifications back so the new start can be seen clearing them.
		EtceteraAndroid.ScheduledNotifications.AddRange(kept);
		Scenes.Start();
		Engine.Run(2f);
		Assert.Empty(EtceteraAndroid.ScheduledNotifications);
		Assert.Equal(33, UserData.current.softCoins);
		// The coins were saved by the pause, and the life spent on the earlier play is still gone.
		Assert.Equal(4, UserData.current.lives);
	}

	[Fact]
	public void AnalyticsAndAdsFollowTheHandShake()
	{
		// With this answer the test expects one session for each analytics plugin and SmartBeat
		// disabled.
		StartWith(Answers("HandShake.json", "{\"sbd\":0,\"ads2\":{\"MapScene\":{\"frequency\":1,\"firstShow\":1},\"LevelWon\":{\"frequency\":1},\"PauseMenuRestart\":{\"frequency\":1}}}"));
		Assert.Equal(1, FoxPlugin.SessionsStarted);
		Assert.True(Analytics.Flurry.SessionStarted);
		Assert.False(SmartBeat.SmartBeat.IsEnabled);

		// Restarting from pause shows the PauseMenuRestart ad, the win shows the LevelWon ad, and
		// closing back to the map shows the MapScene ad, in that order.
		TestGame.Do("tap UIController/LevelButtonPressed 1", "tap PlayButtonPressed", "wait 1", "back", "tap RestartButtonPressed", "wait 1",
			"tap PlayButtonPressed", "wait 1", "drag 0,0 0,1 0,2", "wait 1", "drag 0,3 0,4 0,5", "wait 12", "tap DefaultCloseButtonPressed", "wait 1");
		Assert.Equal(new[] { CBLocation.PauseMenuRestart, CBLocation.LevelWon, CBLocation.MapScene }, Chartboost.Shown);
		Assert.Equal(new[] { "LevelStarted level=1", "LevelLost level=1 reason=Restart", "LevelStarted level=1", "LevelWon level=1" }, Analytics.Flurry.Events);

		// Two chains on level 2 are expected to log TutorialComplete and record the value 5085.
		TestGame.Do("tap UIController/LevelButtonPressed 2", "tap PlayButtonPressed", "wait 2", "drag 0,3 0,4 0,5", "wait 2", "drag 1,0 1,1 1,2", "wait 3");
		Assert.Contains("TutorialComplete", Analytics.Flurry.Events);
		Assert.Contains(5085, FoxPlugin.Ltvs);

		// The next purchase is paid, so buying the first store item logs one purchase event, and
		// the last Flurry event starts with "IAP Purchase".
		Unibiller.PayNextPurchaseForTest();
		TestGame.Do("tap UIController/StoreButtonPressed", "tap storeItems[0]/PurchaseButtonPressed", "wait 1");
		Assert.Single(FoxPlugin.PurchaseEvents);
		Assert.StartsWith("IAP Purchase", Analytics.Flurry.Events[Analytics.Flurry.Events.Count - 1]);
	}

	[Fact]
	public void AdPacingFollowsFirstShowAndFrequency()
	{
		HandShakeManager handShake = new HandShakeManager();
		// With firstShow 2 and frequency 3, calls 0 to 8 show an ad on calls 2, 5 and 8; with both
		// set to 0, no ad is ever shown.
		HandShakeManager.AdLocation paced = new HandShakeManager.AdLocation { firstShow = 2, frequency = 3 };
		HandShakeManager.AdLocation never = new HandShakeManager.AdLocation { firstShow = 0, frequency = 0 };
		string shown = "", zero = "";
		for (int i = 0; i < 9; i++)
		{
			shown += handShake.ShouldShowAd(paced) ? "x" : "-";
			zero += handShake.ShouldShowAd(never) ? "x" : "-";
		}
		Assert.Equal("--x--x--x", shown);
		Assert.Equal("---------", zero);

		handShake.DisableInterstitialAdsForThisSession();
		// Once ads are turned off for the session, even frequency 1 shows nothing.
		Assert.False(handShake.ShouldShowAd(new HandShakeManager.AdLocation { frequency = 1 }));
	}

	[Fact]
	public void AHandShakeWithMissingKeysKeepsWhatItLacks()
	{
		TestGame.Start();
		HandShakeManager handShake = new HandShakeManager();
		handShake.ProcessHandShakeResponse(Answer<LogEventResponse>("scriptData", GSJson.Read("{\"ads2\":{\"MapScene\":{\"frequency\":1,\"firstShow\":0}}}")));
		// The second answer leaves out frequency, so 1 is kept; with firstShow now 1, the first
		// map check is false and the second true.
		handShake.ProcessHandShakeResponse(Answer<LogEventResponse>("scriptData", GSJson.Read("{\"ads2\":{\"MapScene\":{\"firstShow\":1}},\"news\":{\"newsId\":4},\"SpecialGift\":{\"HGain\":5}}")));

		Assert.False(handShake.ShouldShowMapAd());
		Assert.True(handShake.ShouldShowMapAd());
		HandShakeManager.NewsItem news = handShake.GetNews();
		Assert.Equal(4, news.newsId);
		// News carrying only newsId leaves the other fields null, and a gift with only HGain is
		// expected to leave specialGift null.
		Assert.Null(news.title);
		Assert.Null(news.text);
		Assert.Null(news.buttonText);
		Assert.Null(handShake.specialGift);
	}

	[Fact]
	public void ANewUserSignedInGetsAFreshProfile()
	{
		TestGame.Reset();
		// A stored user id that differs from the signed-in one replaces the profile, so the coins
		// go back to 0.
		UserData.current.userId = "someone-else";
		UserData.current.softCoins = 50;
		UserData.current.Save();
		Scenes.Start();
		Engine.Run(2f);
		Assert.StartsWith("u", UserData.current.GetUserID());
		Assert.Equal(0, UserData.current.softCoins);

		// No stored user, or the same one: the profile stays.
		UserData.current.userId = null;
		UserData.current.softCoins = 50;
		// With no stored id, a device sign-in keeps the profile and returns false, and so does the
		// same id again.
		Assert.False(UserData.current.HandlePossibleUserChangeAfterDeviceAuth(Answer<AuthenticationResponse>("userId", "a")));
		Assert.False(UserData.current.HandlePossibleUserChangeAfterDeviceAuth(Answer<AuthenticationResponse>("userId", "a")));
		Assert.Equal(50, UserData.current.softCoins);
		// A Facebook sign-in as a different user returns true, resets the profile and marks it
		// linked.
		Assert.True(UserData.current.HandlePossibleUserChangeAfterFacebookAuth(Answer<AuthenticationResponse>("userId", "b")));
		Assert.Equal(0, UserData.current.softCoins);
		Assert.True(UserData.current.HasLinkedFBAccount());
	}

	[Fact]
	public void ASavedProfileIsReadBack()
	{
		TestGame.Start();
		UserData saved = UserData.current;
		saved.hardCoins = 12;
		saved.linkedFacebook = true;
		saved.MergeLevelProgress(0, 3, 420);
		saved.unlockedPowerUps.Add(PowerUpType.Glove);
		saved.powerUps[PowerUpType.Glove] = 2;
		saved.pendingReceipts.Add(new UserData.PendingReceipt { receipt = "r1", productId = "p1" });
		saved.Save();
		// The raw saved file is expected not to contain the text "profile".
		Assert.DoesNotContain("profile", File.ReadAllText(Path.Combine(UnityEngine.Application.persistentDataPath, "profile")));

		Relaunch();
		// Init reads the profile back from the kept data folder into a new object.
		UserData.current.Init();
		UserData read = UserData.current;
		Assert.NotSame(saved, read);
		Assert.Equal(saved.GetUserID(), read.GetUserID());
		Assert.Equal(12, read.hardCoins);
		Assert.True(read.HasLinkedFBAccount());
		Assert.Equal(420, read.GetLevelStatus(0).bestScore);
		Assert.Equal(3, read.GetLevelStatus(0).starsGained);
		Assert.Equal(2, read.AmountLeftForPowerUp(PowerUpType.Glove));
		Assert.True(read.IsPowerUpUnlocked(PowerUpType.Glove));
		Assert.Equal("r1", read.pendingReceipts[0].receipt);
	}
}
