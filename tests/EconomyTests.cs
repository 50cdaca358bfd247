/*
 * Covers the money side of the game: the coin store and purchases, the lives popup and life clock,
 * power-up buying, the daily gift, road blocks and the answer of each spend method. Tests either
 * drive the UI with TestGame commands or call UserData directly, then run the engine so server
 * answers arrive. Server answers are steered through the GAMESPARKS_DATA environment variable.
 * ServerRefuses points it at a folder where one event answers an error, clearing it brings back ok
 * answers, and GS.Reset drops the session.
 */
using System;
using System.IO;
using Baklava;
using GameSparks.Core;
using TMPro;
using UnityEngine;
using Xunit;
using TP = BaklavaTransactions.TransactionPossibility;

public class EconomyTests
{
	/// <summary>
	/// Reads the TextMeshPro text on the component's object, which is where localised labels are
	/// checked.
	/// </summary>
	static string Text(Component c)
	{
		return c.GetComponent<TextMeshPro>().text;
	}

	/// <summary>A folder of GameSparks answers with one event answering an error.</summary>
	static void ServerRefuses(string eventKey)
	{
		// A fresh folder per call keeps one test's refusal from applying to another.
		string dir = Path.Combine(Path.GetTempPath(), "baklava-tests", "gs-" + Guid.NewGuid());
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, eventKey + ".json"), "{\"error\":\"refused\"}");
		Environment.SetEnvironmentVariable("GAMESPARKS_DATA", dir);
	}

	static string SavedAchievements()
	{
		// The manager is saved first so the file holds the current counts, then the file is
		// decrypted so a test can search its text.
		BaklavaAchievementManager.shared.Save();
		return Crypto.DecryptFile(Application.persistentDataPath + "/achievements", UserDData.GP12());
	}

	[Fact]
	public void TheStoreShowsSpinnersUntilBillingThenCataloguePricesAndAnUnpaidPurchaseCreditsNothing()
	{
		// Reset and a single frame open the store before billing has loaded, so the items still
		// show spinners.
		TestGame.Reset();
		Scenes.Start();
		Engine.Step(1 / 30f);
		UIController.shared.StoreButtonPressed();
		HardCoinPopup store = (HardCoinPopup)TestGame.Top();
		Assert.True(store.storeItems[1].spinner.activeSelf);

		// After two seconds every item shows its catalogue amount and price.
		Engine.Run(2f);
		string[] amounts = { "10", "55", "115", "600" };
		string[] prices = { "$0.99", "$4.99", "$9.99", "$49.99" };
		for (int i = 0; i < 4; i++)
		{
			Assert.False(store.storeItems[i].spinner.activeSelf);
			Assert.Equal(amounts[i], store.storeItems[i].amountLabel.text);
			Assert.Equal(prices[i], store.storeItems[i].priceLabel.text);
		}

		// The second item is bought without a paid purchase. The wait layer shows while it runs;
		// the purchase then fails, credits no coins and sends no purchase event.
		store.storeItems[1].gameObject.SendMessage("PurchaseButtonPressed");
		Assert.True(UIController.shared.waitLayer.activeSelf);
		Engine.Run(0.5f);
		Assert.False(UIController.shared.waitLayer.activeSelf);
		Assert.True(TestGame.Logged("com.duellogames.baklava.mcoin -> failed (not paid)"));
		Assert.Equal(0, UserData.current.hardCoins);
		Assert.Empty(Analytics.Flurry.Events.FindAll(e => e.StartsWith("IAP Purchase")));
	}

	[Fact]
	public void APaidPurchaseIsCreditedClosesTheStoreIsReportedAndItsReceiptIsRetriedUntilTaken()
	{
		TestGame.Start();
		// Receipt validation is refused, so the purchase is credited but its receipt stays
		// pending.
		ServerRefuses("ValidateReceipt");
		TestGame.Do("tap AgreeButtonPressed", "tap UIController/StoreButtonPressed");
		Assert.IsType<HardCoinPopup>(TestGame.Top());

		// Marks the next purchase as paid, so tapping the second item credits its 55 coins.
		Unibiller.PayNextPurchaseForTest();
		TestGame.Do("tap storeItems[1]/PurchaseButtonPressed");
		Assert.Equal(55, UserData.current.hardCoins);
		Assert.IsNotType<HardCoinPopup>(TestGame.Top());
		Assert.False(UIController.shared.waitLayer.activeSelf);
		Assert.Contains("IAP Purchase unibillId=com.duellogames.baklava.mcoin", Analytics.Flurry.Events);
		Assert.True(TestGame.Logged("ValidateReceipt -> error"));
		Assert.Single(UserData.current.pendingReceipts);

		// With ok answers back, a retry takes the receipt, and the coins stay at 55 instead of
		// being credited a second time.
		Environment.SetEnvironmentVariable("GAMESPARKS_DATA", null);
		UserData.current.RetryReceipts();
		Engine.Run(0.5f);
		Assert.Empty(UserData.current.pendingReceipts);
		Assert.Equal(55, UserData.current.hardCoins);
	}

	[Fact]
	public void TheLivesPopupShowsTheClockSendsToTheStoreAndAsksThreeFriendsForLives()
	{
		TestGame.Start();
		UserData user = UserData.current;
		// All five lives are spent, so starting level 1 opens the lives popup instead of the
		// level.
		for (int i = 0; i < 5; i++)
			Assert.True(user.UseLifeForLevelStart());
		TestGame.Do("tap AgreeButtonPressed", "tap UIController/GooglePlayButtonPressed", "tap UIController/LevelButtonPressed 1", "tap PlayButtonPressed");
		LifePurchasePopup lives = Assert.IsType<LifePurchasePopup>(TestGame.Top());
		Assert.Equal("0", lives.numLivesText.text);
		// The clock starts at 30:00 for the next life, and the pattern allows up to ten seconds of
		// elapsed run time.
		Assert.Matches("^(29:5[0-9]|30:00)$", lives.timeLeftText.text);

		// With no hard coins the purchase button leads to the store, and back returns to the same
		// lives popup.
		TestGame.Do("tap PurchaseButtonPressed");
		Assert.IsType<HardCoinPopup>(TestGame.Top());
		TestGame.Do("back");
		Assert.Same(lives, TestGame.Top());

		// With three friend ids set, the ask logs in to Facebook and sends one message per friend.
		Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", "f1,f2,f3");
		TestGame.Do("tap AskFriendsButtonPressed", "wait 1");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(3, Engine.log.FindAll(l => l.Contains("SendMessage -> ok")).Count);
		Assert.True(TestGame.Logged("report " + Achievements.STF_CHEFS_ON_CALL));

		// With the session dropped, the refill is refused with a warning and the 9 coins are kept.
		UserData.current.hardCoins = 9;
		GS.Reset();
		TestGame.Do("tap PurchaseButtonPressed");
		Assert.IsType<WarningPopup>(TestGame.Top());
		Assert.Equal(9, UserData.current.hardCoins);
	}

	[Fact]
	public void BuyingAPowerUpFromTheLevelPopupAddsThreeAndUpdatesItsButton()
	{
		TestGame.Start();
		// Nine coins are exactly the sponge price checked below. With no sponges, the second
		// power-up button shows "+".
		UserData.current.hardCoins = 9;
		TestGame.Do("tap AgreeButtonPressed", "tap UIController/LevelButtonPressed 1");
		LevelStartPopup level = Assert.IsType<LevelStartPopup>(TestGame.Top());
		Assert.Equal("+", level.powerUp2.countLabel.text);

		TestGame.Do("tap ButtonTwoPressed");
		PowerUpPurchasePopup buy = Assert.IsType<PowerUpPurchasePopup>(TestGame.Top());
		Assert.Equal("Sponges", Text(buy.nameLocalizer));
		Assert.Equal(I2.Loc.LocalizationManager.GetTermTranslation("POWERUP/SPONGE_DESC"), Text(buy.descriptionLocalizer));
		Assert.Equal("9", buy.priceLabel.text);

		// Buying returns to the level popup and refreshes the button's count to 3.
		TestGame.Do("tap BuyButtonPressed");
		Assert.Same(level, TestGame.Top());
		Assert.Equal(0, UserData.current.hardCoins);
		Assert.Equal(3, UserData.current.AmountLeftForPowerUp(PowerUpType.Sponge));
		Assert.Equal("3", level.powerUp2.countLabel.text);
	}

	[Fact]
	public void TheDailyGiftShowsOnceADayAndCollectAddsItsPowerUps()
	{
		TestGame.Start();
		// The taps pass the earlier popups until the daily gift is on top. Its text names the free
		// power-ups of today's bonus code.
		TestGame.Do("tap UIController/GooglePlayButtonPressed", "tap AgreeButtonPressed", "tap CollectButtonPressed");
		DailyGiftPopup gift = Assert.IsType<DailyGiftPopup>(TestGame.Top());
		PowerUpType puType = DailyGiftPopup.PowerUpTypeForBonusCode(UserData.current.DailyBonusCodeToShow());
		Assert.Contains(I2.Loc.LocalizationManager.GetTermTranslation(TextResources.FreePowerupsTerm(puType)), Text(gift.descriptionLocalizer));

		// Collecting adds three of that power-up, and the saved achievements count one collected
		// gift.
		TestGame.Do("tap CollectButtonPressed");
		Assert.Null(TestGame.Top());
		Assert.Equal(3, UserData.current.AmountLeftForPowerUp(puType));
		Assert.Contains("<dailyGiftsCollected>1<", SavedAchievements());

		// The app again, the same day, on the same data.
		string data = Environment.GetEnvironmentVariable("BAKLAVA_DATA");
		// The data variable is saved and restored around the reset, so the restart reads the same
		// save.
		TestGame.Reset();
		Environment.SetEnvironmentVariable("BAKLAVA_DATA", data);
		Scenes.Start();
		Engine.Run(2f);
		// On the same day no gift popup appears and the power-up count is unchanged.
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(DailyGiftPopup)));
		Assert.Equal(3, UserData.current.AmountLeftForPowerUp(puType));
	}

	[Fact]
	public void ARoadBlockedLevelTellsHowLongItHoldsAndItsNotificationIsScheduledOnQuit()
	{
		TestGame.Start();
		// Five won levels, the last one won just now, leave level index 5 behind an hour-long road
		// block.
		for (int i = 0; i < 5; i++)
			UserData.current.MergeLevelProgress(i, 1, 100);
		UserData.current.GetLevelStatus(4).firstWon = DateTime.UtcNow;
		TestGame.Do("tap AgreeButtonPressed", "tap UIController/LevelButtonPressed 6");
		WarningPopup warning = Assert.IsType<WarningPopup>(TestGame.Top());
		// The message counts down from 1:00:00, and the pattern allows ten seconds of run time.
		Assert.Matches("^This level opens in (0:59:5[0-9]|1:00:00)\\.$", Text(warning.messageLocalizer));

		// Quitting schedules the road block notification for when the level opens, about 3600
		// seconds away.
		TestGame.Do("quit");
		EtceteraAndroid.Notification note = EtceteraAndroid.ScheduledNotifications.Find(n => n.requestCode == 4301);
		Assert.InRange(note.secondsFromNow, 3590, 3600);
	}

	[Fact]
	public void EachSpendAnswersItsTransactionPossibility()
	{
		TestGame.Start();
		UserData user = UserData.current;
		// Soft coin boss boosts settle at once: the answer is NoProblem and the 350 coins are gone
		// by the next line.
		Assert.Equal(TP.NeedsSoftCoins, user.BuyBossBoostWithSoftCoin(350, 1, 5));
		user.softCoins = 350;
		Assert.Equal(TP.NoProblem, user.BuyBossBoostWithSoftCoin(350, 1, 5));
		Assert.Equal(0, user.softCoins);

		int answers = 0, failures = 0;
		Action<GameSparks.Api.Responses.LogEventResponse> ok = r => answers++, fail = r => failures++;
		// Hard coin spends answer NeedsHardCoins without enough coins, Now when a server request
		// is sent, and Impossible without a session. The balance changes only after an ok answer.
		Assert.Equal(TP.NeedsHardCoins, user.BuyExtraMovesWithHardCoin(9, ok, fail));
		user.hardCoins = 9;
		ServerRefuses("BuyPowerUp");
		// The server refuses, so once the answer arrives the failure callback runs once and
		// neither coins nor knives change.
		Assert.Equal(TP.Now, user.BuyPowerUpWithHardCoin(PowerUpType.Knife, 9, ok, fail));
		Engine.Run(0.5f);
		Assert.Equal(1, failures);
		Assert.Equal(9, user.hardCoins);
		Assert.Equal(0, user.AmountLeftForPowerUp(PowerUpType.Knife));

		Environment.SetEnvironmentVariable("GAMESPARKS_DATA", null);
		// With ok answers the same buy spends the 9 coins and adds three knives.
		Assert.Equal(TP.Now, user.BuyPowerUpWithHardCoin(PowerUpType.Knife, 9, ok, fail));
		Engine.Run(0.5f);
		Assert.Equal(1, answers);
		Assert.Equal(0, user.hardCoins);
		Assert.Equal(3, user.AmountLeftForPowerUp(PowerUpType.Knife));

		user.hardCoins = 9;
		GS.Reset();
		Assert.Equal(TP.Impossible, user.RefillLivesWithHardCoin(9, ok, fail));
		Assert.Equal(9, user.hardCoins);
	}

	[Fact]
	public void TheLifeClockGivesOneBackEachHalfHourUpToFiveAndRestartsAfterARefill()
	{
		TestGame.Start();
		UserData user = UserData.current;
		for (int i = 0; i < 3; i++)
			user.UseLifeForLevelStart();
		// Three of five lives are used, so a full refill needs three half-hour steps: 3 × 1800 =
		// 5400 s, less run time.
		Assert.Equal(2, user.lives);
		Assert.InRange(user.TimeLeftForFullLifeRefill(), 5390, 5400);

		// Moving the next-life time 1810 s into the past earns one life and leaves 1800 − 10 =
		// 1790 s on the clock, less run time.
		user.nextLifeAt = user.nextLifeAt.AddSeconds(-1810);
		Assert.Equal(3, user.lives);
		Assert.InRange(user.TimeLeftForLifeRefill(), 1780, 1790);
		// Five hours back would earn ten lives, but the count stops at 5 and the full refill time
		// is 0.
		user.nextLifeAt = user.nextLifeAt.AddHours(-5);
		Assert.Equal(5, user.lives);
		Assert.Equal(0, user.TimeLeftForFullLifeRefill());

		user.UseLifeForLevelStart();
		// Using a life from full starts a fresh 1800 s clock.
		Assert.InRange(user.TimeLeftForLifeRefill(), 1790, 1800);
		user.UseLifeForLevelStart();
		user.hardCoins = 9;
		// A hard coin refill fills the lives to 5 and stops the clock. The next use starts it
		// again at 1800 s rather than keeping the old time.
		Assert.Equal(TP.Now, user.RefillLivesWithHardCoin(9, r => { }, r => { }));
		Engine.Run(0.5f);
		Assert.Equal(5, user.lives);
		Assert.Equal(0, user.TimeLeftForLifeRefill());
		user.UseLifeForLevelStart();
		Assert.InRange(user.TimeLeftForLifeRefill(), 1790, 1800);
	}

	[Fact]
	public void TheDailyGiftIsClaimedOnceADayAndAgainTheNextDay()
	{
		TestGame.Start();
		UserData user = UserData.current;
		int code = user.DailyBonusCodeToShow();
		// Codes 1 to 5 pick a power-up, and 0 means there is nothing to show.
		Assert.InRange(code, 1, 5);
		PowerUpType puType = DailyGiftPopup.PowerUpTypeForBonusCode(code);
		// The second claim on the same day adds nothing, and Init keeps the claim, so the count
		// stays at 3.
		user.ClaimDailyBonus();
		user.ClaimDailyBonus();
		user.Init();
		Assert.Equal(0, user.DailyBonusCodeToShow());
		Assert.Equal(3, user.AmountLeftForPowerUp(puType));

		// Moving the last gift to yesterday offers the same code again, and a claim adds three
		// more.
		user.lastDailyGift = DateTime.Today.AddDays(-1);
		Assert.Equal(code, user.DailyBonusCodeToShow());
		user.ClaimDailyBonus();
		Assert.Equal(6, user.AmountLeftForPowerUp(puType));
	}

	[Fact]
	public void ARoadBlockHoldsTheLevelAnHourAfterTheOneBeforeIsFirstWon()
	{
		TestGame.Start();
		UserData user = UserData.current;
		// With four wins level index 5 is open, because its road block depends on level index 4
		// being won.
		for (int i = 0; i < 4; i++)
			user.MergeLevelProgress(i, 1, 100);
		Assert.Equal(0, user.SecondsTillLevelOpens(5));
		user.MergeLevelProgress(4, 1, 100);
		// Won 59 minutes ago, the level opens in 60 s less run time, and the road block pass wait
		// is the same number.
		user.GetLevelStatus(4).firstWon = DateTime.UtcNow.AddMinutes(-59);
		Assert.InRange(user.SecondsTillLevelOpens(5), 50, 60);
		Assert.Equal(user.SecondsTillLevelOpens(5), user.SecondsTillRoadBlockPass());

		// At a full hour the block is gone, and the map button opens the level popup.
		user.GetLevelStatus(4).firstWon = DateTime.UtcNow.AddHours(-1);
		Assert.Equal(0, user.SecondsTillLevelOpens(5));
		TestGame.Do("tap AgreeButtonPressed", "tap UIController/LevelButtonPressed 6");
		Assert.IsType<LevelStartPopup>(TestGame.Top());
	}
}
