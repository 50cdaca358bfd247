/*
 * Checks each power-up's effect on the board and on the player's stock. Play records every earlier
 * level as won, opens the chosen level from the map, skips a boss bonus offer when one appears,
 * and closes the unlock popup the level must show. Tests arm a power-up by tapping its panel
 * button and then drag on one or two cells. BoardInput reports what is armed, and UserData and
 * LevelStats report the amounts left and used. Give unlocks a power-up and sets its stock
 * directly, and OrdersLevelTests uses it as well.
 */
using System.Collections.Generic;
using Baklava;
using UnityEngine;
using Xunit;

public class PowerUpTests
{
	static GameController Game { get { return GameController.shared; } }
	static Board Board { get { return GameController.shared.board; } }
	static BoardInput Input { get { return GameController.shared.board.GetComponent<BoardInput>(); } }

	/// <summary>A fresh app past the news with the levels before it won, then the level (past the
	/// boss popup) and the unlock popup of the power-up it unlocks closed.</summary>
	static void Play(int levelIndex)
	{
		TestGame.Start();
		// Closes the news popup that start-up shows.
		TestGame.Do("tap AgreeButtonPressed");
		// Three stars and a score of 500 on each earlier index unlock the target level.
		for (int i = 0; i < levelIndex; i++)
			UserData.current.MergeLevelProgress(i, 3, 500);
		// Button numbers are one-based, so index 2 is button 3.
		TestGame.Do("tap UIController/LevelButtonPressed " + (levelIndex + 1), "tap PlayButtonPressed");
		if (TestGame.Top() is BossStartPopup)
			TestGame.Do("tap NoBonusButtonPressed");
		TestGame.Do("wait 1.5");
		// Every level these tests use is expected to unlock a power-up on first play.
		Assert.IsType<PowerUpUnlockPopup>(TestGame.Top());
		TestGame.Do("tap OKButtonPressed");
	}

	internal static void Give(PowerUpType puType, int amount)
	{
		UserData.current.unlockedPowerUps.Add(puType);
		// Overwrites the stored amount instead of adding to it.
		UserData.current.powerUps[puType] = amount;
	}

	[Fact]
	public void AGloveTakesTheTouchedPieceAndItsTileWithoutAMove()
	{
		Play(2);
		Piece piece = Board.PieceAt(1, 1);
		Assert.NotNull(Board.TileAt(1, 1));

		TestGame.Do("tap powerUpPanel/GloveButtonPressed");
		Assert.Equal(PowerUpType.Glove, Input.ArmedPowerUp());
		// A single-cell drag applies the armed glove to 1,1; the wait lets a new piece fall in.
		TestGame.Do("drag 1,1", "wait 1");

		Assert.NotSame(piece, Board.PieceAt(1, 1));
		Assert.NotNull(Board.PieceAt(1, 1));
		Assert.Null(Board.TileAt(1, 1));
		Assert.Equal(PowerUpType.None, Input.ArmedPowerUp());
		Assert.Equal(2, UserData.current.AmountLeftForPowerUp(PowerUpType.Glove));
		Assert.Equal("2", Game.powerUpPanel.gloveButton.countLabel.text);
		// The count drops and the move count stays at 15, so using a glove costs no move.
		Assert.Equal("15", Game.currentPanel.movesLeft.text);
		Assert.Equal(1, Game.levelStats.NumPowerUpsUsed(PowerUpType.Glove));
	}

	[Fact]
	public void OnlyAnUnlockedPowerUpThePlayerHasArmsAndOnlyWhileTheBoardTakesTouches()
	{
		Play(2);
		TestGame.Do("tap powerUpPanel/SpongeButtonPressed");
		// Tapping a locked power-up arms nothing and opens no popup.
		Assert.True(Game.powerUpPanel.spongeButton.lockIcon.activeSelf);
		Assert.Equal(PowerUpType.None, Input.ArmedPowerUp());
		Assert.Null(TestGame.Top());

		// The glove tap comes while the chain is still resolving, so nothing is armed.
		TestGame.Do("drag 0,0 0,1 0,2", "tap powerUpPanel/GloveButtonPressed");
		Assert.Equal(PowerUpType.None, Input.ArmedPowerUp());

		// With a stock of 0 and the board idle, the tap opens the purchase popup instead.
		UserData.current.powerUps[PowerUpType.Glove] = 0;
		TestGame.Do("wait 1", "tap powerUpPanel/GloveButtonPressed");
		Assert.IsType<PowerUpPurchasePopup>(TestGame.Top());
		Assert.Equal(PowerUpType.None, Input.ArmedPowerUp());
	}

	[Fact]
	public void TheKnifeClearsTheRowAndTheSpongeEveryPieceOfTheType()
	{
		Play(8);
		Give(PowerUpType.Sponge, 1);
		List<Piece> row = new List<Piece>();
		for (int c = 0; c < Board.numCols; c++)
			row.Add(Board.PieceAt(0, c));
		Piece below = Board.PieceAt(1, 0);

		// The knife on 0,3 replaces every piece in row 0, while the piece at 1,0 stays the same
		// object.
		TestGame.Do("tap powerUpPanel/KnifeButtonPressed", "drag 0,3", "wait 1");
		for (int c = 0; c < Board.numCols; c++)
			Assert.DoesNotContain(Board.PieceAt(0, c), row);
		Assert.Same(below, Board.PieceAt(1, 0));

		int itemType = Board.PieceAt(2, 0).itemType;
		List<Piece> same = new List<Piece>(), others = new List<Piece>();
		// Sorts the chainable pieces below row 0 by whether they match the type at 2,0, before the
		// sponge is used.
		for (int r = 1; r < Board.numRows; r++)
			for (int c = 0; c < Board.numCols; c++)
				if (Board.IsChainable(Board.PieceAt(r, c)))
					(Board.PieceAt(r, c).itemType == itemType ? same : others).Add(Board.PieceAt(r, c));
		TestGame.Do("tap powerUpPanel/SpongeButtonPressed", "drag 2,0", "wait 1");
		foreach (Piece piece in same)
			Assert.NotSame(piece, Board.PieceAt(piece.row, piece.col));
		foreach (Piece piece in others)
			Assert.Same(piece, Board.PieceAt(piece.row, piece.col));
		Assert.Equal("15", Game.currentPanel.movesLeft.text);
	}

	[Fact]
	public void ASpatulaSwapOfItemTypesZeroAndFiveInABossLevelIsRecorded()
	{
		Play(8);
		Give(PowerUpType.Spatula, 1);
		Assert.Equal(5, Board.PieceAt(0, 5).itemType);
		Assert.Equal(0, Board.PieceAt(0, 6).itemType);

		// The spatula swaps the item types 5 and 0 at 0,5 and 0,6, sets coffeeTomatoSwap, and uses
		// up the single one given.
		TestGame.Do("tap powerUpPanel/SpatulaButtonPressed", "drag 0,5 0,6");

		Assert.Equal(0, Board.PieceAt(0, 5).itemType);
		Assert.Equal(5, Board.PieceAt(0, 6).itemType);
		Assert.True(Game.levelStats.coffeeTomatoSwap);
		Assert.Equal(1, Game.levelStats.NumPowerUpsUsed(PowerUpType.Spatula));
		Assert.Equal(0, UserData.current.AmountLeftForPowerUp(PowerUpType.Spatula));
	}

	[Fact]
	public void TheMixerActsAtOnceThroughTheMixerAndMixesTheBoard()
	{
		Play(10);
		int[] before = new int[Board.numRows * Board.numCols];
		for (int i = 0; i < before.Length; i++)
			before[i] = Board.PieceAt(i / Board.numCols, i % Board.numCols).itemType;

		// The mixer needs no drag; one tap starts it at once.
		TestGame.Do("tap powerUpPanel/MixerButtonPressed");

		Assert.True(Game.mixer.activeSelf);
		Assert.False(Game.shufflingLabel.activeSelf);
		// Input is off and the stock is already reduced while the mixer runs.
		Assert.False(Input.IsTakingInput());
		Assert.Equal(2, UserData.current.AmountLeftForPowerUp(PowerUpType.Mixer));
		Assert.Equal(1, Game.levelStats.NumPowerUpsUsed(PowerUpType.Mixer));
		TestGame.Do("wait 2");
		int changed = 0;
		for (int i = 0; i < before.Length; i++)
			if (Board.PieceAt(i / Board.numCols, i % Board.numCols).itemType != before[i])
				changed++;
		// After two seconds at least one type has changed, a chain is possible, and input is back
		// on.
		Assert.True(changed > 0);
		Assert.True(Board.HasPossibleChain());
		Assert.False(Game.mixer.activeSelf);
		Assert.True(Input.IsTakingInput());
	}
}
