/*
 * Maps game enums and level data to localization term keys that callers pass to the translation
 * system, plus a few literal display strings. Each method is a stateless switch; cases that match
 * nothing return null or a literal fallback message rather than a term, so callers can receive
 * text that is not a valid key.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using Baklava;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Core;

public class TextResources {

	/// <summary>
	/// Term keys for the settings button label, one for connecting and one for logging out.
	/// </summary>
	public static string facebookConnectButtonTerm = "SETTINGS/CONNECT";
	public static string facebookLogoutButtonTerm = "SETTINGS/LOGOUT";
    
    /// <summary>
    /// Returns literal text, not a term key, and null for any count outside 0 to 3.
    /// </summary>
    public static string LevelSuccessStringForNumStars(int numStars) {
        switch (numStars) {
            case 0:
                return "Passable";
            case 1:
                return "Bravooo!";
            case 2:
                return "Supremo!";
            case 3:
                return "Fantastico!";
            default:
                return null;
        }
    }
    
    // E.g. returns "GLOVES" or "INVALID"
    private static string PluralTermSuffixForPowerUpType(PowerUpType puType) {
        // Unlisted types leave the suffix null.
        string pluralTerm = null;
        switch (puType) {
            case PowerUpType.Glove:
                pluralTerm = "GLOVES";
                break;
            case PowerUpType.Knife:
                pluralTerm = "KNIVES";
                break;
            case PowerUpType.Mixer:
                pluralTerm = "MIXERS";
                break;
            case PowerUpType.Spatula:
                pluralTerm = "SPATULAS";
                break;
            case PowerUpType.Sponge:
                pluralTerm = "SPONGES";
                break;
            case PowerUpType.None:
                pluralTerm = "INVALID";
                break;
        }
        return pluralTerm;
    }
    
	/// <summary>
	/// None yields a literal message rather than a term key, and unlisted types yield null.
	/// </summary>
	public static string PluralPowerUpNameTerm(PowerUpType puType) {
        string term = null;
        switch (puType) {
            case PowerUpType.Glove:
                term = "POWERUP/GLOVES";
                break;
            case PowerUpType.Knife:
                term = "POWERUP/KNIVES";
                break;
            case PowerUpType.Mixer:
                term = "POWERUP/MIXERS";
                break;
            case PowerUpType.Spatula:
                term = "POWERUP/SPATULAS";
                break;
            case PowerUpType.Sponge:
                term = "POWERUP/SPONGES";
                break;
            case PowerUpType.None:
                term = "Invalid power-up type!";
                break;
        }
        return term;
    }
    
    /// <summary>
    /// Concatenation treats a null suffix as empty, so an unlisted type gives just POWERUP/FREE_;
    /// Knife gives POWERUP/FREE_KNIVES.
    /// </summary>
    public static string FreePowerupsTerm(PowerUpType puType) {
        return "POWERUP/FREE_" + PluralTermSuffixForPowerUpType(puType);
    }

    /// <summary>
    /// Same mapping pattern as PluralPowerUpNameTerm, using the singular description keys.
    /// </summary>
    public static string PowerUpPurchaseDescriptionTerm(PowerUpType puType) {
        string term = null;
        switch (puType) {
            case PowerUpType.Glove:
                term = "POWERUP/GLOVE_DESC";
                break;
            case PowerUpType.Knife:
                term = "POWERUP/KNIFE_DESC";
                break;
            case PowerUpType.Mixer:
                term = "POWERUP/MIXER_DESC";
                break;
            case PowerUpType.Spatula:
                term = "POWERUP/SPATULA_DESC";
                break;
            case PowerUpType.Sponge:
                term = "POWERUP/SPONGE_DESC";
                break;
            case PowerUpType.None:
                term = "Invalid power-up type!";
                break;
        }
        return term;
    }
	
	public static string LevelTextTerm(LevelData levelData) {
        string term = null;

		// The fallback text stays for level types other than Regular and TugOfWar, and for enum
		// values no case matches.
		term = "Text not entered!";
		
		if (levelData.levelType == LevelData.LevelType.Regular) {
			List<BaklavaGoal> goals = levelData.goals;
			// Regular levels need at least one goal, since goals[0] is read whenever there are
			// fewer than two. Only the first two goals are compared: goals of types A, A, B count
			// as a single-type level and use A's term, while A, B uses the multiple-goals term.
			if (goals.Count < 2 || goals[0].goalType == goals[1].goalType) {
				GoalType goalType = goals[0].goalType;
				switch (goalType) {
				case GoalType.None:
					term = "No goal type!?";
					break;
				case GoalType.PieceCollect:
					term = "LEVELSTART/SOME_SNACKS";
					break;
				case GoalType.ClearTiles:
					term = "LEVELSTART/TORTILLA";
					break;
				case GoalType.CookieDrop:
					term = "LEVELSTART/COOKIES";
					break;
				case GoalType.CupCakes:
					term = "LEVELSTART/CUPCAKE";
					break;
				case GoalType.Toasts:
					term = "LEVELSTART/TOASTER";
					break;
				case GoalType.Bottles:
					term = "LEVELSTART/COLAS";
					break;
                case GoalType.ToGoCollect:
                    term = "LEVELSTART/TOGO";
                    break;
                case GoalType.PizzaSliceCollect:
                    term = "LEVELSTART/PIZZA_SLICE";
                    break;
                }
			} else {
				term = "LEVELSTART/MULTIPLE";
			}
		} else if (levelData.levelType == LevelData.LevelType.TugOfWar) {
			// Tug-of-war levels pick the term from the boss of their tug goal; an unlisted boss
			// keeps the fallback text.
			BossType bossType = levelData.tugGoal.bossType;
			switch (bossType) {
			case BossType.Kid:
				term = "LEVELSTART/KID";
				break;
			case BossType.Police:
				term = "LEVELSTART/POLICE";
				break;
			case BossType.Queen:
				term = "LEVELSTART/QUEEN";
				break;
			case BossType.Sleepy:
				term = "LEVELSTART/SLEEPY";
				break;
            }
		}
		return term;
	}
    
    /// <summary>
    /// Returns null for boss types without a case.
    /// </summary>
    public static string BossLevelDescriptionTerm(BossType bossType) {
        string term = null;
        switch (bossType) {
            case BossType.Kid:
                term = "BOSSSTART/KID";
                break;
            case BossType.Police:
                term = "BOSSSTART/POLICE";
                break;
            case BossType.Queen:
                term = "BOSSSTART/QUEEN";
                break;
            case BossType.Sleepy:
                term = "BOSSSTART/SLEEPY";
                break;
        }
        return term;
    }

}
