/*
 * Exercises the Facebook link through AuthenticationManager and the GameSparks session, and the
 * help, credits and back-button behaviour of popups. Each test starts the game, presses UI buttons
 * directly or through TestGame commands, and runs the engine so login and server answers land. It
 * then checks the wait counter, login state, saved user and popup stack. GS.Reset drops the server
 * session, which makes the connect request fail, or makes login impossible until a session or the
 * no-auth flag returns.
 */
using System;
using System.IO;
using GameSparks.Core;
using UnityEngine;
using Xunit;

public class FacebookAndHelpTests
{
	static AuthenticationManager Auth { get { return AuthenticationManager.shared; } }

	/// <summary>
	/// Each test expects this to be back at 0 once a login or logout has finished.
	/// </summary>
	static int WaitCount { get { return UIController.shared.waitCount; } }

	[Fact]
	public void FacebookConnectFromTheMapEndsTheWaitAndKeepsThePlayersProgress()
	{
		TestGame.Start();
		// The collect tap gives the 10 hard coins that are checked again after linking, so linking
		// must keep the device user's data.
		TestGame.Do("tap AgreeButtonPressed", "tap CollectButtonPressed");
		Assert.Equal(10, UserData.current.hardCoins);
		string deviceUser = UserData.current.GetUserID();
		bool? told = null;
		// Records the last value sent to listeners; null means none was sent.
		AuthenticationManager.OnFacebookAuthChange += loggedIn => told = loggedIn;

		// The press shows the wait layer at once, and the connect runs during the one-second wait.
		UIController.shared.FacebookButtonPressed();
		Assert.True(UIController.shared.waitLayer.activeSelf);
		TestGame.Do("wait 1");

		Assert.True(TestGame.Logged("FacebookConnectRequest -> ok"));
		Assert.True(Auth.IsFacebookLoggedIn());
		Assert.Equal(true, told);
		Assert.Equal(0, WaitCount);
		Assert.False(UIController.shared.waitLayer.activeSelf);
		Assert.True(UserData.current.HasLinkedFBAccount());
		Assert.Equal(deviceUser, UserData.current.GetUserID());
		Assert.Equal(10, UserData.current.hardCoins);
	}

	[Fact]
	public void AConnectErrorLogsOutOfFacebookAgainAndEndsTheWait()
	{
		TestGame.Start();
		string deviceUser = UserData.current.GetUserID();

		UIController.shared.FacebookButtonPressed();
		GS.Reset();	// the server drops the session: the connect request is answered with an error
		TestGame.Do("wait 1");

		Assert.True(TestGame.Logged("FacebookConnectRequest -> error"));
		// On the error the game logs out of Facebook again, leaving the device user id and no
		// linked account.
		Assert.True(TestGame.Logged("Facebook: Logout"));
		Assert.False(FB.IsLoggedIn);
		Assert.Equal(0, WaitCount);
		Assert.Equal(deviceUser, UserData.current.GetUserID());
		Assert.False(UserData.current.HasLinkedFBAccount());
	}

	[Fact]
	public void ALoginPressedBeforeFacebookIsInitialisedWaitsForTheInit()
	{
		TestGame.Reset();
		Scenes.Start();
		// One frame is not enough for Facebook to initialise, so the login press has to wait for
		// the init.
		Engine.Step(Engine.FrameTime);
		Assert.False(FB.IsInitialized);

		UIController.shared.FacebookButtonPressed();
		// The pending login holds one wait until both init and login are done.
		Assert.Equal(1, WaitCount);
		Engine.Run(2f);

		Assert.True(Auth.IsFacebookLoggedIn());
		Assert.True(UserData.current.HasLinkedFBAccount());
		Assert.Equal(0, WaitCount);
	}

	[Fact]
	public void FacebookLogoutTellsListenersAtOnceAndAllowsLoginAgain()
	{
		TestGame.Start();
		// Logs in first, so the next press is a logout.
		TestGame.Do("tap UIController/FacebookButtonPressed", "wait 1");
		bool? authTold = null, possibleTold = null;
		AuthenticationManager.OnFacebookAuthChange += loggedIn => authTold = loggedIn;
		AuthenticationManager.OnFacebookLoginPossibleChanged += possible => possibleTold = possible;

		UIController.shared.FacebookButtonPressed();
		// Listeners hear false at once, before the logout finishes, and login stays impossible
		// until it does.
		Assert.Equal(false, authTold);
		Assert.Equal(false, possibleTold);
		Assert.False(Auth.IsFacebookLogoutPossible());
		TestGame.Do("wait 1");

		Assert.False(FB.IsLoggedIn);
		Assert.Equal(true, possibleTold);
		TestGame.Do("tap UIController/FacebookButtonPressed", "wait 1");
		Assert.True(Auth.IsFacebookLoggedIn());
	}

	[Fact]
	public void FacebookLoginIsPossibleOnlyWithASessionOrWhenNotRequiredAndNeverDuringLogout()
	{
		TestGame.Start();
		Assert.True(Auth.IsFacebookLoginPossible());

		// GameSparks comes back without a session.
		GS.Reset();
		// A new GameSparks object without a session makes login impossible until the auth
		// requirement is waived.
		new GameObject("GameSparks").AddComponent<GameSparksUnity>();
		Assert.False(Auth.IsFacebookLoginPossible());
		Auth.DontRequireAuthForFacebookLogin(true);
		Assert.True(Auth.IsFacebookLoginPossible());

		TestGame.Do("tap UIController/FacebookButtonPressed", "wait 1");
		// Right after a logout press, login is not possible. At 0.2 s Facebook is already logged
		// out but the flag is still false; it turns true later.
		UIController.shared.FacebookButtonPressed();
		Engine.Run(0.2f);
		Assert.False(FB.IsLoggedIn);
		Assert.False(Auth.IsFacebookLoginPossible());
		Engine.Run(0.5f);
		Assert.True(Auth.IsFacebookLoginPossible());
	}

	[Fact]
	public void TheLevelPopupShowsTheJoinPromptOrTheLevelsTopScores()
	{
		TestGame.Start();
		// A per-process folder of canned answers, in which the LevelTopScores event returns two
		// scores.
		string dir = Path.Combine(Path.GetTempPath(), "baklava-tests", "scores-" + Environment.ProcessId);
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "LevelTopScores.json"), "{\"scriptData\":{\"scores\":{\"1\":{\"name\":\"Alex\",\"score\":1200},\"2\":{\"name\":\"Sam\",\"score\":950}}}}");
		Environment.SetEnvironmentVariable("GAMESPARKS_DATA", dir);

		TestGame.Do("tap UIController/LevelButtonPressed 1");
		FacebookPanel panel = TestGame.Top().GetComponentInChildren<FacebookPanel>();
		// Without Facebook the level popup shows the join prompt.
		Assert.True(panel.joinArea.activeSelf);
		Assert.False(panel.scoresArea.activeSelf);

		// After closing, logging in and reopening, the scores area lists the two entries in rank
		// order and leaves the third row empty.
		TestGame.Do("tap DefaultCloseButtonPressed", "tap UIController/FacebookButtonPressed", "wait 1", "tap UIController/LevelButtonPressed 1");
		panel = TestGame.Top().GetComponentInChildren<FacebookPanel>();
		Assert.False(panel.joinArea.activeSelf);
		Assert.True(panel.scoresArea.activeSelf);
		Assert.Equal("Alex", panel.nameLabels[0].text);
		Assert.Equal("1200", panel.scoreLabels[0].text);
		Assert.Equal("Sam", panel.nameLabels[1].text);
		Assert.Equal("", panel.nameLabels[2].text);
	}

	[Fact]
	public void HelpShowsTheUserIdOnceSignedInAndOpensItsLinksAndTheSupportMail()
	{
		TestGame.Reset();
		Scenes.Start();
		Engine.Step(Engine.FrameTime);
		// A fresh start has no user id yet. Help is opened before sign-in and fills its label once
		// the id arrives.
		Assert.Null(UserData.current.GetUserID());
		UIController.shared.HelpButtonPressed();
		Engine.Run(2f);

		HelpPopup help = (HelpPopup)UnityEngine.Object.FindObjectOfType(typeof(HelpPopup));
		string id = UserData.current.GetUserID();
		Assert.True(help.userIdLabel.gameObject.activeSelf);
		Assert.Equal(id, help.userIdLabel.text);

		TestGame.Do("tap HelpPopup(Clone)/FAQButtonPressed", "tap HelpPopup(Clone)/TOSButtonPressed", "tap HelpPopup(Clone)/PrivacyPolicyButtonPressed", "tap HelpPopup(Clone)/EmailButtonPressed");
		Assert.True(TestGame.Logged("OpenURL: http://games.example/games/stf/faq.html"));
		Assert.True(TestGame.Logged("OpenURL: http://games.example/games/stf/terms.html"));
		Assert.True(TestGame.Logged("OpenURL: http://games.example/games/stf/privacy.html"));
		// The mail goes to the support address with the user id and version in its subject, and
		// its body carries the bridge id.
		Assert.Equal("stf@games.example | Inquiry [" + id + "][v1.0.0 (100)]", Assert.Single(EtceteraAndroid.Emails));
		Assert.True(TestGame.Logged("Please describe your issue above this line\n\nSecret id, please keep confidential: " + UserData.current.GetBridgeID()));
	}

	[Fact]
	public void CreditsShowTheVersionWithTheScrollerAtTheTop()
	{
		TestGame.Start();
		TestGame.Do("tap UIController/CreditsButtonPressed");

		CreditsPopup credits = Assert.IsType<CreditsPopup>(TestGame.Top());
		Assert.Contains("versionLabel: v1.0.0 (100)", Commands.Screen());
		// Opening credits leaves the scroller at the top, with scroll and content position both 0.
		Assert.Equal(0f, credits.scroller.scroll);
		Assert.Equal(0f, credits.scroller.content.localPosition.y);
		Assert.Equal(2900f, credits.scroller.contentHeight);
	}

	[Fact]
	public void BackClosesTheTopPopupPausesALevelAndWaitsForASlideIn()
	{
		TestGame.Start();
		UIController.shared.HelpButtonPressed();
		// A back while the help popup is still sliding in is ignored. The second back closes it,
		// and the popup is destroyed after the wait.
		TestGame.Do("back");
		Assert.IsType<HelpPopup>(TestGame.Top());
		TestGame.Do("back", "wait 1");
		Assert.IsNotType<HelpPopup>(TestGame.Top());
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(HelpPopup)));

		TestGame.Do("tap UIController/LevelButtonPressed 1", "tap PlayButtonPressed", "wait 2");
		Assert.Null(TestGame.Top());
		// During play with no popup open, back opens the pause popup.
		TestGame.Do("back");
		Assert.IsType<PausePopup>(TestGame.Top());
	}

	[Fact]
	public void BackIsRefusedWhileTheCloseButtonIsHidden()
	{
		TestGame.Start();
		Assert.IsType<NewsPopup>(TestGame.Top());
		// The news popup hides its close button, so back leaves it on screen and on top.
		TestGame.Do("back", "wait 1");
		Assert.IsType<NewsPopup>(TestGame.Top());
		Assert.Equal(PopupState.OnScreenOnTop, TestGame.Top().popupState);
	}
}
