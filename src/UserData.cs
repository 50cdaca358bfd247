using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Responses;

public class UserData
{
	public static UserData current;
	public int hardCoins, softCoins; public bool IsLevelUnlocked(int levelIndex) { return default; } public bool UseLifeForLevelStart() { return default; } public long SecondsTillLevelOpens(int levelIndex) { return default; } public int DailyBonusCodeToShow() { return default; } public BaklavaTransactions.TransactionPossibility BuyPowerUpWithHardCoin(PowerUpType puType, int hardCoinCost, Action<LogEventResponse> success, Action<LogEventResponse> fail) { return default; } // compile-only (ui), owner: data

	public void IAPReceiptReceived(string receipt, PurchasableItem item)
	{
	}

	public void IAPCancelled()
	{
	}

	public void IAPDeferred()
	{
	}

	public void IAPFailed()
	{
	}

	public void Init()
	{
	}

	public void StartAuthenticationProcess()
	{
	}

	public void RetryReceipts()
	{
	}

	public bool HandlePossibleUserChangeAfterFacebookAuth(GSTypedResponse response)
	{
		return default;
	}

	public bool HandlePossibleUserChangeAfterDeviceAuth(GSTypedResponse response)
	{
		return default;
	}

	public bool HasLinkedFBAccount()
	{
		return default;
	}

	public void Save()
	{
	}

	public BaklavaTransactions.TransactionPossibility BuyBossBoostWithSoftCoin(int softCoinCost, int boostLevel, int levelNumber)
	{
		return default;
	}

	public void ClaimDailyBonus()
	{
	}

	public void LevelCompleteWithStats(LevelStats stats)
	{
	}

	public void RefundLifeAfterLevelWon()
	{
	}

	public void ExtraMovesUsed()
	{
	}

	public PowerUpType ShouldDisplayPowerUpUnlockAtLevelStart(LevelData levelData)
	{
		return default;
	}

	public bool ShouldIntroduceFirstStarterPack()
	{
		return default;
	}

	public bool ShouldIntroduceSecondStarterPack()
	{
		return default;
	}

	public void ClaimGift(SpecialGift gift)
	{
	}

	public bool MakeIAP(string unibillId)
	{
		return default;
	}

	public string GetUserID()
	{
		return default;
	}

	public string GetBridgeID()
	{
		return default;
	}

	public UserData.LevelStatus GetLevelStatus(int levelIndex)
	{
		return default;
	}

	public bool IsReady()
	{
		return default;
	}

	public long SecondsTillRoadBlockPass()
	{
		return default;
	}

	public long TimeLeftForFullLifeRefill()
	{
		return default;
	}

	public BaklavaTransactions.TransactionPossibility BuyExtraMovesWithHardCoin(int hardCoinCost, Action<LogEventResponse> success, Action<LogEventResponse> fail)
	{
		return default;
	}

	public int AmountLeftForPowerUp(PowerUpType puType)
	{
		return default;
	}

	public bool IsPowerUpUnlocked(PowerUpType puType)
	{
		return default;
	}

	public int lives;

	public long TimeLeftForLifeRefill()
	{
		return default;
	}

	public string TimeLeftForLifeRefillString()
	{
		return default;
	}

	public BaklavaTransactions.TransactionPossibility RefillLivesWithHardCoin(int hardCoinCost, Action<LogEventResponse> success, Action<LogEventResponse> fail)
	{
		return default;
	}

	public class LevelStatus
	{
		public int starsGained;
	}
}
