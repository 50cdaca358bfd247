/*
 * Drives whole game sessions through TestGame command strings to check boss tug-of-war levels,
 * level-start introductions, the tutorial, and board tiles and slices. Begin sets up saved
 * progress and coins, and Play walks from the map button into the level. Chain, with its recursive
 * helper Walk, searches the live board for a draggable run of matching pieces and turns it into a
 * "drag" command. Chain reads the current board, so a chain string has to be built right before
 * the command that uses it, after any earlier drag has settled.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Baklava;

public class BossAndIntroTests
{
	/// <summary>A fresh app past the news, with the levels before wonBefore won and the soft coins.</summary>
	static void Begin(int wonBefore, int softCoins)
	{
		TestGame.Start();
		TestGame.Do("tap AgreeButtonPressed");
		// Progress is merged for level indices 0 to wonBefore-1. Begin(8, …) fills indices 0–7, so
		// the map's ninth button, level index 8, is the next one to play.
		for (int i = 0; i < wonBefore; i++)
			UserData.current.MergeLevelProgress(i, 3, 500);
		UserData.current.softCoins = softCoins;
	}

	/// <summary>Map button, Play and, on a boss level, the boss popup's button.</summary>
	static void Play(int levelIndex, string bossButton = null)
	{
		// Map buttons are numbered from one, so level index 4 is tapped as "LevelButtonPressed 5".
		// The wait afterwards lets the board settle before a test reads it or drags on it.
		TestGame.Do("tap UIController/LevelButtonPressed " + (levelIndex + 1), "tap PlayButtonPressed");
		if (bossButton != null)
			TestGame.Do("tap " + bossButton);
		TestGame.Do("wait 1.5");
	}

	static Board Board() { return Object.FindObjectOfType<Board>(); }
	static TugTopPanel Tug() { return Object.FindObjectOfType<TugTopPanel>(); }
	static string Moves() { return GameController.shared.currentPanel.movesLeft.text; }

	/// <summary>A drag over len chainable pieces of one of the item types (from the cell "r,c" if given), else null.</summary>
	static string Chain(int[] items, int len, string from = null)
	{
		// Cells are tried in row-major order and the first start cell whose walk reaches len
		// pieces wins, so the same board always gives the same drag, for example "drag 3,2 3,3
		// 3,4".
		Board b = Board();
		for (int r = 0; r < b.numRows; r++)
			for (int c = 0; c < b.numCols; c++)
			{
				List<Piece> path = new List<Piece>();
				Piece p = b.PieceAt(r, c);
				// Before the walk begins, the start cell must match from, be chainable and hold
				// one of the wanted item types. The walk then keeps to that start piece's type.
				if ((from == null || from == r + "," + c) && b.IsChainable(p) && System.Array.IndexOf(items, p.itemType) >= 0 && Walk(b, p, len, path))
				{
					string drag = "drag";
					foreach (Piece q in path)
						drag += " " + q.row + "," + q.col;
					return drag;
				}
			}
		return null;
	}

	/// <summary>
	/// Depth-first search that appends p, then tries each orthogonal neighbour of the same item
	/// type that is not already on the path. On success the path holds exactly len pieces in drag
	/// order; on failure p is removed again, leaving the caller's path as it was.
	/// </summary>
	static bool Walk(Board b, Piece p, int len, List<Piece> path)
	{
		path.Add(p);
		if (path.Count == len)
			return true;
		for (int i = 0; i < 4; i++)
		{
			// C# remainder keeps the dividend's sign, so i = 0..3 gives the offsets (-1,0),
			// (0,-1), (1,0), (0,1): up, left, down, right.
			int r = p.row + (i - 1) % 2, c = p.col + (i - 2) % 2;
			// Off-board neighbours become null instead of being read from the board.
			Piece q = (r < 0 || c < 0 || r >= b.numRows || c >= b.numCols) ? null : b.PieceAt(r, c);
			if (b.IsChainable(q) && q.itemType == p.itemType && !path.Contains(q) && Walk(b, q, len, path))
				return true;
		}
		path.RemoveAt(path.Count - 1);
		return false;
	}

	[Fact]
	public void ABossLevelOpensTheBossPopupAndAFullPullWins()
	{
		// Eight won levels make level index 8 the next one. Tapping its button 9 and Play opens
		// the boss popup rather than the level.
		Begin(8, 1000);
		TestGame.Do("tap UIController/LevelButtonPressed 9", "tap PlayButtonPressed");

		// The popup shows the queen, with boss item icons 2 and 5 on the left and right; these are
		// the two item types chained below.
		BossStartPopup popup = Assert.IsType<BossStartPopup>(TestGame.Top());
		Assert.Same(popup.queen, popup.bossSprite.sprite);
		Assert.Same(popup.bossItemIcons[2], GameObject.Find("Left").GetComponent<SpriteRenderer>().sprite);
		Assert.Same(popup.bossItemIcons[5], GameObject.Find("Right").GetComponent<SpriteRenderer>().sprite);
		Assert.Contains("Level 9", Commands.Screen());

		// The second bonus costs 750 of the 1000 soft coins, which leaves the 250 asserted next.
		TestGame.Do("tap BonusButton2Pressed", "wait 1.5", "tap OKButtonPressed");
		Assert.Equal(250, UserData.current.softCoins);
		TugTopPanel tug = Tug();
		Assert.True(tug.queen.gameObject.activeSelf);
		// Longest chains are tried first, from seven pieces down to three, and each length repeats
		// until none is left or the level ends. Chain runs twice per pass, but on the same board,
		// so both calls give the same drag.
		for (int n = 7; n >= 3 && !GameController.shared.gameover; n--)
			while (!GameController.shared.gameover && Chain(new[] { 2, 5 }, n) != null)
				TestGame.Do(Chain(new[] { 2, 5 }, n), "wait 0.5");
		// The long wait lets the last pull, the boss animation and the end popup finish.
		TestGame.Do("wait 10");

		Assert.True(tug.tugAmount > 0.99f);
		Assert.True(tug.queen.GetComponent<Animator>().GetBool("isHappy"));
		Assert.IsType<LevelEndSuccessPopup>(TestGame.Top());
		Assert.True(UserData.current.IsLevelUnlocked(9));
	}

	[Fact]
	public void EachBossIsReachedAndThePullScalesWithTheBoostAndTriplesForAProduct()
	{
		// 1100 soft coins pay for the kid's first bonus (350) and the queen's second (750), which
		// is why the balance is 0 afterwards.
		Begin(10, 1100);

		// On the police level with no boost, a three-piece drag pulls 3/15 = 0.2 of the way.
		Play(4, "NoBonusButtonPressed");
		TestGame.Do("tap OKButtonPressed", "drag 1,6 1,5 2,5", "wait 1");
		Assert.True(Tug().police.gameObject.activeSelf);
		Assert.Equal(3f / 15, Tug().tugAmount, 4);

		// Kid: two plain pieces and the product of item type 1
		Play(6, "BonusButton1Pressed");
		TestGame.Do("tap OKButtonPressed", "drag 0,0 0,1 1,1", "wait 1");
		Assert.True(Tug().kid.gameObject.activeSelf);
		// The product counts as three, so 1 + 1 + 3 = 5 pieces, times the 1.15 boost, over 20
		// gives 0.2875.
		Assert.Equal(5 * 1.15f / 20, Tug().tugAmount, 4);

		// Queen: the product of item type 5 between two plain ones
		Play(8, "BonusButton2Pressed");
		TestGame.Do("tap OKButtonPressed", "drag 3,2 3,3 3,4", "wait 1");
		Assert.True(Tug().queen.gameObject.activeSelf);
		// The same five-piece count with the larger 1.3 boost gives 5 × 1.3 / 20 = 0.325.
		Assert.Equal(5 * 1.3f / 20, Tug().tugAmount, 4);
		Assert.Equal(0, UserData.current.softCoins);

		// Sleepy: not enough coins gives the warning and keeps the boss popup
		TestGame.Do("tap UIController/LevelButtonPressed 11", "tap PlayButtonPressed", "tap BonusButton1Pressed");
		Assert.IsType<WarningPopup>(TestGame.Top());
		Assert.Contains("You need more coins", Commands.Screen());
		// Closing the warning returns to the boss popup, so the bonus can still be bought once
		// coins are added.
		TestGame.Do("tap OKButtonPressed");
		Assert.IsType<BossStartPopup>(TestGame.Top());
		UserData.current.softCoins = 350;
		// 350 coins cover the first bonus exactly, so it goes through and sets bossBoost to 1. A
		// report line with the given achievement id is expected afterwards.
		TestGame.Do("tap UIController/GooglePlayButtonPressed", "tap BonusButton1Pressed", "wait 1.5");
		Assert.True(Tug().sleepless.gameObject.activeSelf);
		Assert.Equal(1, GameController.shared.levelData.bossBoost);
		Assert.True(TestGame.Logged("report CgkI7oi2nPIFEAIQQw"));
	}

	[Fact]
	public void PlainClearsPullNothingAndACoverFallsEveryFifthOne()
	{
		// Level index 4 is played with no boost, and after an opening four-piece row only item
		// types 1, 2 and 3 are chained.
		Begin(4, 0);
		Play(4, "NoBonusButtonPressed");
		TestGame.Do("tap OKButtonPressed");
		Board board = Board();
		int[] bad = { 1, 2, 3 };
		// Counts covered pieces over the whole board on each call, so it sees every cover added
		// since the last drag.
		System.Func<int> covers = () => {
			int n = 0;
			for (int r = 0; r < board.numRows; r++)
				for (int c = 0; c < board.numCols; c++)
					n += board.PieceAt(r, c).isCovered ? 1 : 0;
			return n;
		};

		// The first drag runs along row 2, columns 0–3. After each of the next two chains the
		// cover count rises by one, while tugAmount stays 0.
		TestGame.Do("drag 2,0 2,1 2,2 2,3", "wait 0.5");
		Assert.Equal(0, covers());
		TestGame.Do(Chain(bad, 3), "wait 0.5");
		Assert.Equal(1, covers());
		TestGame.Do(Chain(bad, 3), "wait 0.5");
		Assert.Equal(2, covers());
		Assert.Equal(0f, Tug().tugAmount);
	}

	[Fact]
	public void TheTutorialLevelShowsItsStepsAndEndsWon()
	{
		// One won level makes level index 1 the next one; it has no boss popup, so Play taps no
		// boss button.
		Begin(1, 0);
		Play(1);
		Assert.Contains("tutorialPrefab(Clone) > label: Drag over three", Commands.Screen());

		// A three-piece chain of item type 2 moves the tutorial to its next label. A chain of any
		// of types 0–2 then finishes both the tutorial and the level.
		TestGame.Do(Chain(new[] { 2 }, 3), "wait 1");
		Assert.Contains("label: Longer chains", Commands.Screen());

		TestGame.Do(Chain(new[] { 0, 1, 2 }, 3), "wait 3");
		Assert.True(TestGame.Logged("TutorialComplete"));
		Assert.IsType<LevelEndSuccessPopup>(TestGame.Top());
		Assert.True(UserData.current.IsLevelUnlocked(2));
	}

	[Fact]
	public void TheIntroductionsComeOneAStartAndHoldTheInput()
	{
		Begin(10, 0);
		// The first start of level index 3 after ten wins shows the $1.99 starter pack over the
		// board.
		Play(3);
		Assert.IsType<StarterPackPopup>(TestGame.Top());
		Assert.Contains("priceLabel: $1.99", Commands.Screen());
		// A drag while the pack is on top changes nothing: the move counter stays at 15.
		TestGame.Do(Chain(new[] { 0, 1, 2, 3 }, 3));
		Assert.Equal("15", Moves());
		TestGame.Do("tap BuyButtonPressed");
		// The unpaid purchase fails, leaves the popup up and holds no wait open.
		Assert.True(TestGame.Logged("Unibill: purchase " + IAPS.StarterPackId(1) + " -> failed (not paid)"));
		Assert.IsType<StarterPackPopup>(TestGame.Top());
		Assert.Equal(0, UIController.shared.waitCount);
		TestGame.Do("back");
		// Once back has closed the pack, the same drag is taken and spends a move, from 15 to 14.
		TestGame.Do(Chain(new[] { 0, 1, 2, 3 }, 3));
		Assert.Equal("14", Moves());

		// The second start offers the $4.99 pack instead.
		Play(3);
		Assert.IsType<StarterPackPopup>(TestGame.Top());
		Assert.Contains("priceLabel: $4.99", Commands.Screen());
		TestGame.Do("back");

		// On the third start no popup is on top, but the product info panel still blocks drags
		// until its Continue button is tapped.
		Play(3);
		Assert.Null(TestGame.Top());
		Assert.NotNull(GameObject.Find("levelStartProductInfo(Clone)"));
		TestGame.Do(Chain(new[] { 0, 1, 2, 3 }, 3));
		Assert.Equal("15", Moves());
		TestGame.Do("tap levelStartProductInfo(Clone)/ContinueButtonPressed", "wait 1");
		Assert.Null(GameObject.Find("levelStartProductInfo(Clone)"));
		TestGame.Do(Chain(new[] { 0, 1, 2, 3 }, 3));
		Assert.Equal("14", Moves());
	}

	[Fact]
	public void ThePowerUpUnlockShowsOnceWithThreeFreeOnesBeforeTheStarterPack()
	{
		// After five wins, level index 2 introduces gloves on its first start and grants three of
		// them.
		Begin(5, 0);
		Play(2);
		Assert.IsType<PowerUpUnlockPopup>(TestGame.Top());
		Assert.Contains("nameLocalizer: Gloves", Commands.Screen());
		Assert.Equal(3, UserData.current.AmountLeftForPowerUp(PowerUpType.Glove));
		TestGame.Do("tap OKButtonPressed");

		// The unlock is not repeated: the next start shows the starter pack, the one after shows
		// nothing, and the glove count is still 3.
		Play(2);
		Assert.IsType<StarterPackPopup>(TestGame.Top());
		TestGame.Do("back");
		Play(2);
		Assert.Null(TestGame.Top());
		Assert.Equal(3, UserData.current.AmountLeftForPowerUp(PowerUpType.Glove));
	}

	[Fact]
	public void AClearedTortillaTileSendsItsChipsToTheOrder()
	{
		Begin(2, 0);
		Play(2);
		// The chain is forced to start on cell 5,5, so the tile under that piece is the one
		// cleared.
		TestGame.Do("tap OKButtonPressed", Chain(new[] { 0, 1, 2, 3 }, 3, "5,5"), "wait 1");
		Assert.Null(Board().TileAt(5, 5));
		Assert.Equal(1, GameController.shared.levelStats.tortillaChipsCollected);
		Assert.Contains("countLabel: 5", Commands.Screen());
	}

	[Fact]
	public void ATwoLayerTileNeedsTwoClears()
	{
		Begin(2, 0);
		Play(2);
		// The tile object is kept before the first clear, so the test can check that the same tile
		// stays with its second layer hidden.
		TortillaTile tile = (TortillaTile)Board().TileAt(3, 3);
		TestGame.Do("tap OKButtonPressed", Chain(new[] { 0, 1, 2, 3 }, 3, "3,3"), "wait 1");
		Assert.Same(tile, Board().TileAt(3, 3));
		Assert.False(tile.secondLayer.activeSelf);
		Assert.Contains("countLabel: 6", Commands.Screen());

		// A second chain from 3,3 removes the tile and counts it as a double tortilla.
		TestGame.Do(Chain(new[] { 0, 1, 2, 3 }, 3, "3,3"), "wait 1");
		Assert.Null(Board().TileAt(3, 3));
		Assert.Equal(1, GameController.shared.levelStats.doubleTortillaChipsCollected);
		Assert.Contains("countLabel: 5", Commands.Screen());
	}

	[Fact]
	public void PizzaSlicesNextToAClearFlyInRemovalOrderToTheOrder()
	{
		Begin(0, 0);
		// No wins are needed, because the level start popup for level index 5 is shown directly
		// instead of through the map.
		UIController.shared.ShowLevelStartPopup(LevelData.LevelDataForLevelIndex(5));
		TestGame.Do("tap PlayButtonPressed", "wait 1.5");
		PizzaSlice left = Board().SliceAt(4, 2), right = Board().SliceAt(4, 4);
		// The drag runs down column 3 and passes row 4 between the slices at 4,2 and 4,4. The
		// slice at 2,2 is not next to the chain and stays.
		TestGame.Do("drag 3,3 4,3 5,3", "wait 2");

		Assert.Null(Board().SliceAt(4, 2));
		Assert.Null(Board().SliceAt(4, 4));
		// The removal order is the left slice first (0), then the right one (1).
		Assert.Equal(0, left.removalOrder);
		Assert.Equal(1, right.removalOrder);
		Assert.NotNull(Board().SliceAt(2, 2));
		Assert.Contains("countLabel: 2", Commands.Screen());
	}
}
