using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Responses;

public class LevelData
{
	public TugOfWarGoal tugGoal;

	public int levelIndex;

	public LevelData.LevelType levelType;

	public int bossBoost;

	public static LevelData LevelDataForLevelIndex(int levelIndex)
	{
		return default;
	}

	public bool doesHaveTimeLimit;

	public bool doesHaveMoveLimit;

	public bool hasTutorial;

	public object tutorialSteps;

	public bool endLevelAfterTutorialComplete;

	public List<BaklavaGoal> goals;

	public bool instantThreeStars;

	public int scoreForThreeStars;

	public int scoreForTwoStars;

	public int scoreForOneStar;

	public int movesLeft;

	public float timeLeft;

	public int numItemsForBossCover;

	public PowerUpType powerUpUnlock = PowerUpType.None; public int roadBlockHours; public static int numLevels; // compile-only (data), owner: board

	public enum LevelType
	{
		TugOfWar,
		Tutorial,
		Goals,
		Regular,
	}
}
