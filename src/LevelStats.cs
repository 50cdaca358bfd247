/*
 * Accumulates per-level counters while a level is played, fed by the Record calls, and turns the
 * score into stars and a coin reward when LevelWon is called. The star thresholds and the
 * instant-three-stars flag come from the LevelData passed to the constructor, and the reward
 * compares against the best stars already saved in UserData.
 */
using UnityEngine;
using System.Collections.Generic;
using Baklava;

/// <summary>
/// This is an object that stores level stats. It keeps track of ongoing
/// level stats as they are collected by the player.
/// </summary>


public class LevelStats {

    // Holds info about the relevant level
    public LevelData levelData;
    
	public int score = 0;
	public int stars = 0;
	public int reward = 0;
    /// <summary>
    /// Copied from levelData in the constructor; when set, TentativeNumStars returns 3 regardless
    /// of score.
    /// </summary>
    private bool instantThreeStars = false;

    public int movesLeftWhenGoalsComplete = 0;
    
	public int[] itemsCollected;
	public int[] productsCollected;
	public int cookiesCollected = 0;
	public int jelliesCollected = 0;
	public int iceCubesBroken = 0;
	public int tortillaChipsCollected = 0;
	public int doubleTortillaChipsCollected = 0;
	
	// Specific BOSS stats
	public bool coffeeTomatoSwap = false;
	public bool collectedTwoCupcakesAtOnce = false;
	public bool collectedTwoBottlesAtOnce = false;
	
	//Order stats
	public int ordersCompleted = 0;
    
    // List of number of times player has used each power-up in this level
    private Dictionary<PowerUpType, int> powerUpUses = new Dictionary<PowerUpType, int>(3);
	
	/// <summary>
	/// Both arrays have seven slots, so item types recorded later must be 0 to 6 or the increment
	/// throws IndexOutOfRangeException.
	/// </summary>
	public LevelStats( LevelData aLevelData ) {
        levelData = aLevelData;
		itemsCollected = new int[7];
		productsCollected = new int[7];
		for( int i = 0; i < 7; i++ ) {
			itemsCollected[i] = 0;
			productsCollected[i] = 0;
		}
        if (levelData.instantThreeStars) {
            instantThreeStars = true;
        }
	}
	
	public void RecordOrderCompleted(BaklavaGoal goal) {
		ordersCompleted++;
	}
    
    public void RecordPizzaSliceCollected(PizzaSlice slice) {
        // not used currently
    }
	
	/// <summary>
	/// Piece types outside the listed cases are ignored.
	/// </summary>
	public void RecordPieceCollected( Piece pc ) {
        switch (pc.pieceType) {
            case PieceType.ItemPiece:
                int itemType = ((ItemPiece)pc).itemType;
                itemsCollected[itemType]++;
                break;
            case PieceType.ProductPiece:
                int productType = ((ItemPiece)pc).itemType;
                productsCollected[productType]++;
                break;
            case PieceType.CookiePiece:
                cookiesCollected++;
                break;
            case PieceType.JellyPiece:
                jelliesCollected++;
                break;
            case PieceType.IcePiece:
                iceCubesBroken++;
                break;
        }
	}
	
	/// <summary>
	/// Only Tortilla tiles count, split by their starting layer count; tiles that started with
	/// three or more layers are not counted.
	/// </summary>
	public void RecordTileCollected( Tile tile ) {
        TileType type = tile.tileType;
        int initialLayers = tile.initialNumLayers;
        
        if (type == TileType.Tortilla) {
            if (initialLayers == 1) {
                tortillaChipsCollected++;
            } else if (initialLayers == 2) {
                doubleTortillaChipsCollected++;
            }
        }
        
	}
	
    // BOSS specific for tomato-coffee swap
	public void RecordCoffeeTomatoSpatulaSwap() {
		coffeeTomatoSwap = true;
	}
    
    public void RecordUsedPowerUp(PowerUpType puType) {
        if (powerUpUses.ContainsKey(puType)) {
            powerUpUses[puType]++;
        } else {
            powerUpUses[puType] = 1;
        }
    }
    
    /// <summary>
    /// Returns 0 for a power-up never recorded in this level.
    /// </summary>
    public int NumPowerUpsUsed(PowerUpType puType) {
        int numUses = 0;
        bool success = powerUpUses.TryGetValue(puType, out numUses);
        if (success) {
            return numUses;
        } else {
            return 0;
        }
    }
    
    /// <summary>
    /// Thresholds are strict: with scoreForOneStar 1000, a score of exactly 1000 gives 0 stars and
    /// 1001 gives 1. Checks run from three stars down, so the highest exceeded threshold wins.
    /// </summary>
    public int TentativeNumStars() {
		int stars = 0;

        if (instantThreeStars) {
            stars = 3;
        } else if (score > levelData.scoreForThreeStars) {
            stars = 3;
        } else if (score > levelData.scoreForTwoStars) {
            stars = 2;
        } else if (score > levelData.scoreForOneStar) {
            stars = 1;
        } else {
            stars = 0;
        }

		return stars;
    }
    
    /// <summary>
    /// A win yields at least 1 star. The reward is paid only when the new star count beats the
    /// saved best, and it is the full amount for the new count, not the difference: best 1 and now
    /// 3 pays 250, best 3 and now 3 pays 0. The saved level status is read but not updated here.
    /// </summary>
    public void LevelWon() {
        stars = TentativeNumStars();
        if (stars <= 0) {
            stars = 1;
            Debug.Log("Too high score required for 1 star");
        }
        UserData.LevelStatus ls = UserData.current.GetLevelStatus(levelData.levelIndex);
        if (stars > ls.starsGained) {
            if (stars == 3) {
                reward = 250;
            }
            else if (stars == 2) {
                reward = 150;
            }
            else if (stars == 1) {
                reward = 75;
            }
            else {
                reward = 0;
            }

        }
        else {
            reward = 0;
        }
    }

}
