/*
 * Plays the orders levels end to end through the game's command layer. Each test starts a fresh
 * app with TestGame, opens a level from its start popup, sends tap, drag and wait commands, and
 * then reads the top panel, the board, the level stats and the saved user data. The helpers read
 * the panel through GameController.shared, so they only work once a level has loaded. DragChainOf
 * searches the live board for three matching chainable pieces, so tests can make moves without a
 * fixed board layout. The waits between commands give animations and order changes time to finish
 * before the asserts run.
 */
using Baklava;
using TMPro;
using UnityEngine;
using Xunit;

public class OrdersLevelTests
{
	/// <summary>
	/// These properties read the shared controller again on each use, so after Play reloads a level
	/// they point at the new scene's objects.
	/// </summary>
	static GameController Game { get { return GameController.shared; } }
	static TopPanel Panel { get { return GameController.shared.currentPanel; } }
	/// <summary>
	/// In timed levels this label holds the clock as minutes and seconds, for example "0:58", not a
	/// move count.
	/// </summary>
	static string Moves { get { return Panel.movesLeft.text; } }

	/// <summary>The blank order slots all sit at the origin; spread out, they show where orders go.</summary>
	static void SpreadSlots()
	{
		// Spreads the three placeholders to (0,6,0), (2,6,0) and (4,6,0), so position checks can
		// tell the slots apart and the blends at the end of the slot test come out as distinct
		// points.
		for (int i = 0; i < 3; i++)
			Panel.orderPlaceholders[i].transform.position = new Vector3(2 * i, 6, 0);
	}

	static string Title()
	{
		// Needs a popup on top, because it reads a component from whatever Top returns.
		return TestGame.Top().GetComponentInChildren<PopupCommon>().titleText.text;
	}

	/// <summary>A fresh app, then level index i started through its start popup.</summary>
	static void Play(int i)
	{
		// Takes a zero-based index, while LevelButtonPressed takes a one-based number; button 1
		// leads to levelIndex 0.
		TestGame.Start();
		UIController.shared.ShowLevelStartPopup(LevelData.LevelDataForLevelIndex(i));
		// The one-second wait lets the Game scene come up before a test reads the panel.
		TestGame.Do("tap PlayButtonPressed", "wait 1");
	}

	static bool Same(Board b, int r, int c, int type)
	{
		// The bounds are checked first so PieceAt is never called off the board.
		return r >= 0 && c >= 0 && r < b.numRows && c < b.numCols && b.IsChainable(b.PieceAt(r, c)) && b.PieceAt(r, c).itemType == type;
	}

	/// <summary>Drags the first chain of three found on the board, of the item type if there is one.</summary>
	static void DragAChain(int type = -1)
	{
		// If no chain of the wanted type exists, the helper falls back to a chain of any type.
		if (!DragChainOf(type))
			DragChainOf(-1);
	}

	static bool DragChainOf(int type)
	{
		Board b = Game.board;
		// The pairs (d[i], d[i+1]) for i = 0 to 3 give the steps (0,1), (1,0), (0,-1) and (-1,0),
		// which are the four orthogonal neighbours.
		int[] d = { 0, 1, 0, -1, 0 };
		// For each start cell it tries every first step and every second step, 16 paths per cell,
		// which covers straight runs and L turns; the first match in row-major order is the one
		// dragged.
		for (int r = 0; r < b.numRows; r++)
			for (int c = 0; c < b.numCols; c++)
				for (int i = 0; i < 4; i++)
					for (int j = 0; j < 4; j++)
					{
						// With type -1 the start piece's own type is required of all three cells,
						// so a chain of any type can be found.
						int t = type < 0 && b.PieceAt(r, c) != null ? b.PieceAt(r, c).itemType : type;
						int r1 = r + d[i], c1 = c + d[i + 1], r2 = r1 + d[j], c2 = c1 + d[j + 1];
						// The last test rejects paths that step back onto the start cell, such as
						// right and then left.
						if (Same(b, r, c, t) && Same(b, r1, c1, t) && Same(b, r2, c2, t) && (r2 != r || c2 != c))
						{
							// The drag string has the form "r,c r1,c1 r2,c2"; the one-second wait
							// lets the chain resolve before the next search.
							TestGame.Do("drag " + r + "," + c + " " + r1 + "," + c1 + " " + r2 + "," + c2, "wait 1");
							return true;
						}
					}
		return false;
	}

	[Fact]
	public void ALevelButtonShowsTheStartPopupAndPlayTakesALife()
	{
		TestGame.Start();
		// Unlocks Sponge with two in stock, so the test expects powerUp2 to show a count of 2 and
		// no lock while powerUp1 stays locked.
		UserData.current.unlockedPowerUps.Add(PowerUpType.Sponge);
		UserData.current.powerUps[PowerUpType.Sponge] = 2;
		TestGame.Do("tap UIController/LevelButtonPressed 1");
		LevelStartPopup popup = Assert.IsType<LevelStartPopup>(TestGame.Top());
		Assert.Equal("Serve the snacks the customers order!", popup.levelTextLabel.GetComponent<TextMeshPro>().text);
		Assert.Same(popup.collectLT, popup.levelTypeSprite.sprite);
		Assert.True(popup.powerUp1.lockIcon.activeSelf);
		Assert.False(popup.powerUp2.lockIcon.activeSelf);
		Assert.Equal("2", popup.powerUp2.countLabel.text);

		// Closing the start popup shows the NewsPopup that start-up left underneath, and it clears
		// the chosen level data.
		TestGame.Do("tap DefaultCloseButtonPressed");
		Assert.IsType<NewsPopup>(TestGame.Top());
		Assert.Null(UIController.shared.currentLevelData);

		TestGame.Do("tap UIController/LevelButtonPressed 1", "tap PlayButtonPressed", "wait 1");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(0, Game.levelData.levelIndex);
		// Starting the level takes one life, which leaves 4.
		Assert.Equal(4, UserData.current.lives);

		// Uses up lives until UseLifeForLevelStart returns false; after that, Play opens the
		// LifePurchasePopup instead of loading the level.
		while (UserData.current.UseLifeForLevelStart()) { }
		TestGame.Do("tap UIController/LevelButtonPressed 1", "tap PlayButtonPressed");
		Assert.IsType<LifePurchasePopup>(TestGame.Top());
	}

	[Fact]
	public void AChainMakesAMoveThatFillsTheOrdersAndTheStarBar()
	{
		Play(0);
		Assert.Equal("10", Moves);
		Assert.False(Panel.upcomingOrdersBoard.activeSelf);
		// Keeps a reference to the first order, because the panel removes it after it is served.
		CustomerOrder first = Panel.GetOrders()[0];
		SpreadSlots();
		TestGame.Do("drag 0,0 0,1 0,2");
		Assert.Equal("9", Moves);
		Assert.True(first.tick.activeSelf);
		Assert.Equal(30, Game.levelStats.score);
		// The expected bar fill is 30 / (300 / 0.9) ≈ 0.09, checked to three decimal places; a
		// score of 300 would fill 0.9 of the bar.
		Assert.Equal(30 / (300 / 0.9f), Panel.starBar.fill.transform.localScale.x, 3);
		TestGame.Do("wait 2");
		// Uses == rather than Assert.Null, because the local still holds the reference; only an
		// overloaded equality, like UnityEngine.Object's for destroyed objects, makes it compare
		// equal to null.
		Assert.True(first == null);
		Assert.Equal(2, Panel.GetOrders()[0].orderID);
		// The remaining order moves to the middle placeholder, (2,6,0) after SpreadSlots.
		Assert.Equal(Panel.orderPlaceholders[1].transform.position, Panel.GetOrders()[0].transform.position);
	}

	[Fact]
	public void ChainsTooShortNotAdjacentOrMixedAreRejectedAndCostNoMove()
	{
		Play(0);
		// In order these drags are: two cells only; a diagonal last step; a skipped cell; and
		// three cells that cross from the first chain's cells into the next one's.
		foreach (string drag in new[] { "drag 0,0 0,1", "drag 0,1 1,1 2,2", "drag 0,0 0,2 1,1", "drag 0,1 0,2 0,3" })
		{
			TestGame.Do(drag, "wait 1");
			Assert.Equal("10", Moves);
			Assert.Equal(0, Game.levelStats.score);
		}
		// A valid chain after the rejected drags shows that input still works and that only a real
		// chain costs a move.
		TestGame.Do("drag 0,3 0,4 0,5");
		Assert.Equal("9", Moves);
	}

	[Fact]
	public void TheLastOrderWinsAndLeftoverMovesBecomeBonusItems()
	{
		TestGame.Start();
		// The arguments are index, stars and score; this records an earlier one-star run of level
		// index 0 with a score of 40.
		UserData.current.MergeLevelProgress(0, 1, 40);
		TestGame.Do("tap UIController/LevelButtonPressed 1", "tap PlayButtonPressed", "wait 1", "drag 0,0 0,1 0,2", "wait 1", "drag 0,3 0,4 0,5", "wait 3");
		Assert.True(Game.levelCompleteBadgeAnimation.activeSelf);
		// The eight-second wait covers turning the leftover moves into bonus items, which ends
		// with "0" moves shown and the success popup.
		TestGame.Do("wait 8");
		LevelEndSuccessPopup popup = Assert.IsType<LevelEndSuccessPopup>(TestGame.Top());
		Assert.Equal("0", Moves);
		Assert.Equal(3, Game.levelStats.stars);
		Assert.Equal("250", popup.rewardAmountLabel.text);
		Assert.Equal(Game.levelStats.score.ToString(), popup.scoreAmountLabel.text);
		Assert.Equal(250, UserData.current.softCoins);
		Assert.Equal(3, UserData.current.GetLevelStatus(0).starsGained);
		// Lives are back at 5, so a won level does not keep the life its start took.
		Assert.Equal(5, UserData.current.lives);

		TestGame.Do("tap NextButtonPressed");
		Assert.IsType<LevelStartPopup>(TestGame.Top());
		Assert.Equal("Level 2", Title());
		TestGame.Do("tap DefaultCloseButtonPressed");
		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void WinningTheLastLevelOffersReplayAndThenLevelsComplete()
	{
		Play(11);
		TestGame.Do("wait 2");
		// Makes at most 15 drags and stops as soon as no goal is left; it prefers chains of item
		// type 3.
		for (int n = 0; n < 15 && Panel.NumGoalsLeft() > 0; n++)
			DragAChain(3);
		TestGame.Do("wait 15");
		Assert.IsType<LevelEndSuccessPopup>(TestGame.Top());
		// Replay stays in the Game scene and shows the start popup for the same level again.
		TestGame.Do("tap ReplayButtonPressed");
		Assert.IsType<LevelStartPopup>(TestGame.Top());
		Assert.Equal("Level 12", Title());
		Assert.Equal("Game", Application.loadedLevelName);
		TestGame.Do("tap PlayButtonPressed", "wait 2");
		for (int n = 0; n < 15 && Panel.NumGoalsLeft() > 0; n++)
			DragAChain(3);
		// After the second win, Next opens LevelsCompletePopup instead of a next level's start
		// popup.
		TestGame.Do("wait 15", "tap NextButtonPressed");
		Assert.IsType<LevelsCompletePopup>(TestGame.Top());
		TestGame.Do("tap OKButtonPressed");
		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void NoMoveLeftOffersFiveMovesForNineCoinsElseTheStoreOrAWarningThenTheFailPopup()
	{
		Play(9);
		for (int n = 0; n < 3; n++)
			DragAChain();
		// With no hard coins, Continue opens the HardCoinPopup.
		TestGame.Do("wait 1", "tap ContinueButtonPressed");
		Assert.IsType<HardCoinPopup>(TestGame.Top());
		// Exactly 9 coins is enough: after Continue the test expects 5 moves and 0 coins.
		UserData.current.hardCoins = 9;
		TestGame.Do("tap DefaultCloseButtonPressed", "tap ContinueButtonPressed", "wait 1");
		Assert.Null(TestGame.Top());
		Assert.Equal("5", Moves);
		Assert.Equal(0, UserData.current.hardCoins);
		for (int n = 0; n < 5; n++)
			DragAChain();
		TestGame.Do("wait 1");
		// After GameSparks is reset, the next Continue with 0 coins is expected to end in a
		// WarningPopup, not the store.
		GameSparks.Core.GS.Reset();
		TestGame.Do("tap ContinueButtonPressed");
		Assert.IsType<WarningPopup>(TestGame.Top());
		TestGame.Do("tap OKButtonPressed", "tap GiveUpButtonPressed");
		Assert.IsType<LevelEndFailPopup>(TestGame.Top());
		// A retry goes back through the start popup and resets the level to its 3 moves.
		TestGame.Do("tap RetryButtonPressed", "tap PlayButtonPressed", "wait 1");
		Assert.Equal("3", Moves);
		for (int n = 0; n < 3; n++)
			DragAChain();
		TestGame.Do("wait 1", "tap DefaultCloseButtonPressed", "tap DefaultCloseButtonPressed");
		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void TheClockRunsOnlyWithInputOnAndTimeOutOffersThirtySeconds()
	{
		Play(7);
		Assert.Equal("0:58", Moves);
		// Back opens the pause popup, and the clock holds at 0:58 through five seconds of waiting.
		TestGame.Do("back", "wait 5");
		Assert.IsType<PausePopup>(TestGame.Top());
		Assert.Equal("0:58", Moves);
		// Sixty seconds runs the clock out, and the extra-move offer appears at "0:00".
		TestGame.Do("tap ContinueButtonPressed", "wait 60");
		Assert.IsType<LevelEndExtraMoveOffer>(TestGame.Top());
		Assert.Equal("0:00", Moves);
		UserData.current.hardCoins = 9;
		TestGame.Do("tap ContinueButtonPressed");
		// Nine coins buy the extra time; the label reads "0:29" right after the purchase.
		Assert.Equal("0:29", Moves);

		// Time runs out during a mix: the board stays off once the mixer is done
		PowerUpTests.Give(PowerUpType.Mixer, 1);
		// Steps in tenths of a second, so the mixer starts with the clock at "0:01".
		while (Moves != "0:01")
			TestGame.Do("wait 0.1");
		TestGame.Do("tap powerUpPanel/MixerButtonPressed", "wait 1.4");
		Assert.True(Game.gameover);
		Assert.Null(TestGame.Top());
		Assert.False(Game.board.GetComponent<BoardInput>().IsTakingInput());
	}

	[Fact]
	public void PauseTogglesSoundAndMusicAndContinuesRestartsOrGivesUp()
	{
		Play(0);
		// While paused, the drag is ignored and both toggles are switched off.
		TestGame.Do("back", "drag 0,0 0,1 0,2", "tap SoundButtonPressed", "tap MusicButtonPressed");
		Assert.Equal("10", Moves);
		// The default of 1 is used for a missing key, so the sum is 0 only if both keys are stored
		// as 0.
		Assert.Equal(0, PlayerPrefs.GetInt("SoundOn", 1) + PlayerPrefs.GetInt("MusicOn", 1));
		TestGame.Do("tap ContinueButtonPressed", "drag 0,0 0,1 0,2");
		Assert.Equal("9", Moves);
		TestGame.Do("wait 1", "tap GameController/PauseButtonPressed", "tap RestartButtonPressed", "tap PlayButtonPressed", "wait 1");
		Assert.Equal("10", Moves);
		// Two level starts, the first play and the restart, leave 3 lives.
		Assert.Equal(3, UserData.current.lives);
		TestGame.Do("back", "tap GiveUpButtonPressed");
		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void ABoardWithoutAChainIsShuffledAndInputComesBackAfter()
	{
		Play(11);
		// Level index 11 starts with the shuffling label on, and the board already has a possible
		// chain.
		Assert.True(Game.shufflingLabel.activeSelf);
		Assert.True(Game.board.HasPossibleChain());
		// The drag during the shuffle is ignored, so the count stays at 15; after the wait the
		// label is gone and the next drag costs a move.
		DragAChain();
		Assert.Equal("15", Moves);
		TestGame.Do("wait 1");
		Assert.False(Game.shufflingLabel.activeSelf);
		DragAChain();
		Assert.Equal("14", Moves);
	}

	[Fact]
	public void CompletedOrdersGiveTheirSlotsToTheNextWithFiveGoalsAndCentreTheLastOfTwo()
	{
		Play(7);
		// The test finishes orders by setting itemsToCollect to 0 and calling
		// MoveSequenceCompleted, instead of playing chains.
		var goals = Panel.GetGoalsWithType(GoalType.PieceCollect);
		CustomerOrder[] orders = Panel.GetOrders();
		SpreadSlots();
		foreach (int done in new[] { 0, 2 })
		{
			goals[done].itemsToCollect = 0;
			Panel.MoveSequenceCompleted();
			TestGame.Do("wait 1");
			// The upcoming-orders board shows after the first order is done and is hidden after
			// the second.
			Assert.Equal(done == 0, Panel.upcomingOrdersBoard.activeSelf);
		}
		// Expects order IDs 2, 4 and 5 in slots 0 to 2, each on its own placeholder.
		Assert.Equal(new[] { 2, 4, 5 }, new[] { orders[0].orderID, orders[1].orderID, orders[2].orderID });
		for (int i = 0; i < 3; i++)
			Assert.Equal(Panel.orderPlaceholders[i].transform.position, orders[i].transform.position);
		goals[3].itemsToCollect = 0;
		Panel.MoveSequenceCompleted();
		TestGame.Do("wait 1");
		Vector3[] p = { Panel.orderPlaceholders[0].transform.position, Panel.orderPlaceholders[1].transform.position, Panel.orderPlaceholders[2].transform.position };
		Assert.Equal(new[] { 2, 5 }, new[] { orders[0].orderID, orders[1].orderID });
		Assert.Null(orders[2]);
		// With SpreadSlots, 0.6 × (0,6,0) + 0.4 × (2,6,0) gives (0.8,6,0).
		Assert.Equal((1 - 0.4f) * p[0] + 0.4f * p[1], orders[0].transform.position);
		// 0.3 × (2,6,0) + 0.7 × (4,6,0) gives (3.4,6,0), so the last two orders sit between the
		// slots instead of on them.
		Assert.Equal(0.3f * p[1] + (1 - 0.3f) * p[2], orders[1].transform.position);

		Play(0);
		SpreadSlots();
		// In level index 0 one chain serves one of its orders, and the remaining order (ID 1)
		// moves to the middle slot.
		TestGame.Do("drag 0,3 0,4 0,5", "wait 2");
		Assert.Equal(1, Panel.GetOrders()[0].orderID);
		Assert.Null(Panel.GetOrders()[1]);
		Assert.Equal(Panel.orderPlaceholders[1].transform.position, Panel.GetOrders()[0].transform.position);
	}

	[Fact]
	public void StarsNeedAScoreAboveTheThresholdAndOnlyBetterStarsPayAReward()
	{
		TestGame.Start();
		// Builds the stats straight from the level data, with no scene needed.
		LevelStats stats = new LevelStats(LevelData.LevelDataForLevelIndex(0));
		stats.score = 150;
		// A score of 150 gives one star; the test also expects 151 to give two and 301 to give
		// three.
		Assert.Equal(1, stats.TentativeNumStars());
		stats.score = 0;
		// A win with score 0 still gives one star and a reward of 75.
		stats.LevelWon();
		Assert.Equal(new[] { 1, 75 }, new[] { stats.stars, stats.reward });
		UserData.current.MergeLevelProgress(0, 2, 200);
		stats.score = 301;
		stats.LevelWon();
		Assert.Equal(new[] { 3, 250 }, new[] { stats.stars, stats.reward });
		UserData.current.LevelCompleteWithStats(stats);
		stats.score = 151;
		stats.LevelWon();
		// Two stars are worse than the three already stored, so the reward is 0, and the saved
		// stars and coins stay at 3 and 250.
		Assert.Equal(new[] { 2, 0 }, new[] { stats.stars, stats.reward });
		UserData.current.LevelCompleteWithStats(stats);
		Assert.Equal(3, UserData.current.GetLevelStatus(0).starsGained);
		Assert.Equal(250, UserData.current.softCoins);
		// The test expects level index 11 to give three stars and a reward of 250 even with a
		// score of 0.
		LevelStats instant = new LevelStats(LevelData.LevelDataForLevelIndex(11));
		instant.LevelWon();
		Assert.Equal(new[] { 3, 250 }, new[] { instant.stars, instant.reward });
	}

	[Fact]
	public void TheTimeLabelIsMinutesAndSecondsAndTimeOutLosesOnlyAfterTheMoveResolves()
	{
		Play(7);
		Panel.AddExtraTime(15);
		// 0:58 plus 15 seconds is 73 seconds, shown as "1:13".
		Assert.Equal("1:13", Moves);
		while (Moves != "0:01")
			Engine.Run(0.1f);
		// The clock reaches "0:00" while the chain is resolving; gameover is only set half a
		// second later, once the move is finished.
		TestGame.Do("wait 0.6", "drag 0,3 1,3 1,4");
		Assert.Equal("0:00", Moves);
		Assert.False(Game.gameover);
		TestGame.Do("wait 0.5");
		Assert.True(Game.gameover);
	}
}
