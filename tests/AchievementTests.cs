/*
 * Tests the game's achievement handling end to end. Each test starts the game through TestGame and
 * drives it with scripted taps, drags and waits, or calls the shared BaklavaAchievementManager
 * directly. It then checks the engine log for "Google Play Games: report <id>" lines and the
 * decrypted achievements file in the persistent data folder. Restart starts the game again on the
 * same folder, so a test can check what a later start reads back. SignOut resets and reactivates
 * the Play Games platform, after which the tests expect reports to be held back.
 */
using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class AchievementTests
{
	static BaklavaAchievementManager Manager { get { return BaklavaAchievementManager.shared; } }

	static string Path_ { get { return Path.Combine(Application.persistentDataPath, "achievements"); } }

	/// <summary>The next start of the app on the same data folder.</summary>
	static void Restart(string signIn)
	{
		// The folder is read before TestGame.Reset and handed back through BAKLAVA_DATA, so the
		// restarted game finds the file the earlier run wrote.
		string data = Application.persistentDataPath;
		TestGame.Reset();
		Environment.SetEnvironmentVariable("BAKLAVA_DATA", data);
		// A null signIn removes GOOGLE_PLAY_SIGN_IN from the environment; the first test passes
		// "no" so that the next start's sign-in fails.
		Environment.SetEnvironmentVariable("GOOGLE_PLAY_SIGN_IN", signIn);
		Scenes.Start();
		// Two seconds of frames let start-up work, such as signing in by itself, finish before the
		// test asserts.
		Engine.Run(2f);
	}

	static string Record()
	{
		// Decrypts the whole record so tests can search it for XML elements; the raw file is
		// checked separately and must not show them as plain text.
		return Crypto.DecryptFile(Path_, UserDData.GP12());
	}

	static int Reports(string id)
	{
		// Counting matching log lines lets a test prove an achievement went out exactly once, and
		// not again after later wins or restarts.
		return Engine.log.FindAll(line => line.Contains("Google Play Games: report " + id)).Count;
	}

	static LevelStats Stats(int levelIndex, int cookies, int items0)
	{
		// Every stats object starts from level 0's data with levelIndex overwritten, so tests
		// change the level number alone; items0 fills slot 0 of itemsCollected.
		LevelData levelData = LevelData.LevelDataForLevelIndex(0);
		levelData.levelIndex = levelIndex;
		LevelStats stats = new LevelStats(levelData);
		stats.cookiesCollected = cookies;
		stats.itemsCollected[0] = items0;
		return stats;
	}

	static void SignOut()
	{
		PlayGamesPlatform.Reset();
		PlayGamesPlatform.Activate();
	}

	[Fact]
	public void SignsInFromTheButtonOnceAndByItselfOnlyAfterASuccess()
	{
		TestGame.Start();
		Assert.True(TestGame.Logged("Google Play Games: Activate"));
		Assert.False(BaklavaAchievementManager.Authenticated());

		// The button is pressed once directly and once by a scripted tap, yet exactly one sign-in
		// line may be logged.
		UIController.shared.GooglePlayButtonPressed();
		TestGame.Do("tap UIController/GooglePlayButtonPressed");
		Assert.Single(Engine.log.FindAll(line => line == "Google Play Games: sign in"));
		Assert.True(BaklavaAchievementManager.Authenticated());
		// The preference UWGP must be 1 after this successful sign-in and 0 after the failed one
		// below.
		Assert.Equal(1, PlayerPrefs.GetInt("UWGP", 0));

		Restart(null);
		Assert.True(BaklavaAchievementManager.Authenticated());

		// A start whose sign-in fails leaves the player signed out. After that, a plain start must
		// not try to sign in at all.
		Restart("no");
		Assert.False(BaklavaAchievementManager.Authenticated());
		Assert.Equal(0, PlayerPrefs.GetInt("UWGP", 1));

		Restart(null);
		Assert.False(TestGame.Logged("Google Play Games: sign in"));
	}

	[Fact]
	public void AWonLevelAndFriendsRequestsReportTheirAchievements()
	{
		TestGame.Start();
		// Signs in, plays level 1 with three drags, then pauses. The tests pause before reading
		// the record, which here must count two completed orders.
		TestGame.Do("tap UIController/GooglePlayButtonPressed", "tap UIController/LevelButtonPressed 1", "tap PlayButtonPressed", "wait 2",
			"drag 4,2 4,3 4,4", "wait 2", "drag 0,0 0,1 0,2", "wait 2", "drag 0,3 0,4 0,5", "wait 15", "pause");
		Assert.Equal(1, Reports(Achievements.STF_QUICK_CHEF));
		Assert.Contains("<ordersCompleted>2</ordersCompleted>", Record());

		// The friend list is set in the environment before the request; asking the friends must
		// report the on-call achievement once.
		Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", "f1,f2,f3");
		TestGame.Do("resume", "tap UIController/LivesButtonPressed", "tap AskFriendsButtonPressed", "wait 1");
		Assert.Equal(1, Reports(Achievements.STF_CHEFS_ON_CALL));
	}

	[Fact]
	public void TheRecordIsSavedEncryptedAndReadBackOnTheNextStart()
	{
		TestGame.Start();
		TestGame.Do("tap UIController/GooglePlayButtonPressed");
		string pid = BaklavaAchievementManager.LoggedInPlayerId();
		Manager.LevelWonWithStats(Stats(0, 30, 0));
		Manager.ExtraFiveMovesPurchased();
		TestGame.Do("wait 1", "pause");
		// The raw file must not show element names. The decrypted one nests the sent overtime
		// entry, at 100, under the player's P<id> element, next to the cookie total of 30.
		Assert.DoesNotContain("cookiesCollected", File.ReadAllText(Path_));
		string record = Record();
		Assert.Contains("<P" + pid + "><sent><" + Achievements.STF_OVERTIME + ">100<", record);
		Assert.Contains("<cookiesCollected>30<", record);

		// After the restart, the saved 30 cookies and the new 20 add up and report the cookie
		// achievement once. Overtime, already under sent, is not reported again.
		Restart(null);
		Manager.LevelWonWithStats(Stats(0, 20, 0));
		Manager.ExtraFiveMovesPurchased();
		TestGame.Do("wait 1");
		Assert.Equal(1, Reports(Achievements.STF_COOKIE_MONSTER));
		Assert.Equal(0, Reports(Achievements.STF_OVERTIME));
	}

	[Fact]
	public void TheAchievementsScreenSignsInOrRetriesPendingReportsFirst()
	{
		TestGame.Start();
		// While signed out, the achievements tap signs in instead of showing the screen.
		TestGame.Do("tap UIController/AchievementsButtonPressed");
		Assert.True(BaklavaAchievementManager.Authenticated());
		Assert.False(TestGame.Logged("show achievements"));

		// An overtime report made while signed out is held back. A sign-in tap alone must not send
		// it, but the achievements tap must send it before the screen is shown.
		SignOut();
		Manager.ExtraFiveMovesPurchased();
		TestGame.Do("tap UIController/GooglePlayButtonPressed");
		Assert.Equal(0, Reports(Achievements.STF_OVERTIME));
		TestGame.Do("tap UIController/AchievementsButtonPressed");
		// FindIndex gives -1 when no report was logged, which fails the InRange check below as
		// well.
		int report = Engine.log.FindIndex(line => line.Contains("report " + Achievements.STF_OVERTIME));
		Assert.InRange(report, 0, Engine.log.IndexOf("Google Play Games: show achievements"));
	}

	[Fact]
	public void ThresholdsAddUpAcrossLostAndWonLevelsAndReportOnce()
	{
		TestGame.Start();
		TestGame.Do("tap UIController/GooglePlayButtonPressed");
		// The lost level counts toward the totals, but alone it reports nothing. With the win, the
		// sums are 50 cookies, 250 in item slot 0 and 100 orders.
		LevelStats lost = Stats(32, 30, 200);
		lost.ordersCompleted = 60;
		Manager.LevelLostWithStats(lost);
		Assert.False(TestGame.Logged("Google Play Games: report"));

		LevelStats won = Stats(32, 20, 50);
		won.ordersCompleted = 40;
		won.stars = 3;
		Manager.LevelWonWithStats(won);
		// This third win raises the sums further, yet each of the five ids must still be reported
		// exactly once.
		Manager.LevelWonWithStats(Stats(14, 1, 1));
		TestGame.Do("wait 1");
		foreach (string id in new string[] { Achievements.STF_COOKIE_MONSTER, Achievements.STF_COFFEE_BREAK, Achievements.STF_Z_REPORT, Achievements.STF_SWEET_THREES, Achievements.STF_ROOKIE })
			Assert.Equal(1, Reports(id));
	}

	[Fact]
	public void BossLevelsAndTheSleepyBoostReportTheirs()
	{
		TestGame.Start();
		TestGame.Do("tap UIController/GooglePlayButtonPressed");
		// Product slot 5 is set on levels 6 and 8, and one move is left at goal on level 10. Only
		// some of the named achievements are expected from these.
		LevelStats kid = new LevelStats(LevelData.LevelDataForLevelIndex(6));
		kid.productsCollected[5] = 1;
		LevelStats queen = new LevelStats(LevelData.LevelDataForLevelIndex(8));
		queen.productsCollected[5] = 1;
		LevelStats sleepy = new LevelStats(LevelData.LevelDataForLevelIndex(10));
		sleepy.movesLeftWhenGoalsComplete = 1;
		Manager.LevelWonWithStats(kid);
		Manager.LevelWonWithStats(queen);
		Manager.LevelLostWithStats(sleepy);
		// CHEFS_TREAT stays unreported after boost 2 on level 10 and boost 1 on level 8, and goes
		// out only once boost 1 is bought on the level-10 data below.
		Manager.BossBoostPurchased(2, sleepy.levelData);
		Manager.BossBoostPurchased(1, queen.levelData);
		TestGame.Do("wait 1");
		Assert.Equal(0, Reports(Achievements.STF_BRAIN_FREEZE));
		Assert.Equal(1, Reports(Achievements.STF_BOLD_SOUP));
		Assert.Equal(1, Reports(Achievements.STF_WAKE_UP));
		Assert.Equal(0, Reports(Achievements.STF_CHEFS_TREAT));
		Manager.BossBoostPurchased(1, sleepy.levelData);
		TestGame.Do("wait 1");
		Assert.Equal(1, Reports(Achievements.STF_CHEFS_TREAT));
	}

	[Fact]
	public void AReportMadeSignedOutGoesOutOnTheNextSignIn()
	{
		TestGame.Start();
		TestGame.Do("tap UIController/GooglePlayButtonPressed");
		SignOut();
		Manager.ExtraFiveMovesPurchased();
		TestGame.Do("pause");
		Assert.Equal(0, Reports(Achievements.STF_OVERTIME));
		// A report made while signed out is kept under achievedButUnsent in the saved record.
		Assert.Contains("<achievedButUnsent><" + Achievements.STF_OVERTIME + ">", Record());

		// The next start signs in by itself, sends the held report once and moves the id under
		// sent.
		Restart(null);
		Assert.Equal(1, Reports(Achievements.STF_OVERTIME));
		TestGame.Do("pause");
		Assert.Contains("<sent><" + Achievements.STF_OVERTIME + ">", Record());
	}

	[Fact]
	public void AFileWithOtherEntryCountsLoadsAndPlayersStayApart()
	{
		TestGame.Start();
		TestGame.Do("tap UIController/GooglePlayButtonPressed");
		string pid = BaklavaAchievementManager.LoggedInPlayerId();
		// Another player's record, with ROOKIE already sent and 3 cookies, is written beside the
		// current player's. That entry lists one itemsCollected value and nine productsCollected
		// values.
		string other = "<Pother><sent><" + Achievements.STF_ROOKIE + ">100</" + Achievements.STF_ROOKIE + "></sent><cookiesCollected>3</cookiesCollected></Pother>";
		File.WriteAllBytes(Path_, Crypto.Encrypt("<AchievementDatas>" + other + "<P" + pid + "><itemsCollected><entry>249</entry></itemsCollected><productsCollected>"
			+ "<entry>24</entry><entry>0</entry><entry>0</entry><entry>0</entry><entry>0</entry><entry>0</entry><entry>0</entry><entry>0</entry><entry>9</entry>"
			+ "</productsCollected></P" + pid + "></AchievementDatas>", UserDData.GP11()));

		Restart(null);
		// This win adds 1 to each stored count (item 249 to 250, product slot 0 from 24 to 25).
		// ROOKIE is still reported, because the other player's sent entry does not count for this
		// one.
		LevelStats stats = Stats(14, 0, 1);
		stats.productsCollected[0] = 1;
		Manager.LevelWonWithStats(stats);
		TestGame.Do("wait 1", "pause");
		Assert.Equal(1, Reports(Achievements.STF_COFFEE_BREAK));
		Assert.Equal(1, Reports(Achievements.STF_BARISTA));
		Assert.Equal(1, Reports(Achievements.STF_ROOKIE));
		string record = Record();
		// Cuts the other player's element from its opening tag to its closing tag, to check that
		// it gained nothing and kept its 3 cookies.
		string otherSaved = record.Substring(record.IndexOf("<Pother>"), record.IndexOf("</Pother>") - record.IndexOf("<Pother>"));
		Assert.DoesNotContain(Achievements.STF_BARISTA, otherSaved);
		Assert.Contains("<cookiesCollected>3<", otherSaved);
	}
}
