using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Responses;

public class UIController : MonoBehaviour
{
	public static UIController shared;

	public void StartWait(bool flag)
	{
	}

	public void EndWait()
	{
	}

	public static string VersionString()
	{
		return default;
	}

	public static int BuildVersion()
	{
		return default;
	}

	public Camera UICamera()
	{
		return default;
	}

	public bool dashboardOnScreen;

	public void DismissBaklavaPopup(BaklavaPopup popup)
	{
	}

	public GameObject bigPopupCommonPrefab;

	public void ShowNeededPurchasePopup(BaklavaTransactions.TransactionPossibility possibility)
	{
	}

	public void ContinueFromBossPopup(LevelData levelData)
	{
	}

	public static string VersionDisplayString()
	{
		return default;
	}

	public UIResources resources;

	public LevelData currentLevelData;

	public void ShowLevelEndMoveOfferPopup(LevelData levelData)
	{
	}

	public void ShowLevelEndFailedPopup(LevelData levelData)
	{
	}

	public AudioManager audioManager;

	public void ShowLevelEndSuccessPopup(LevelData levelData)
	{
	}

	public void ShowPausePopup(LevelData levelData)
	{
	}

	public static UIController.ImageSetType imageSetType;

	public void ShowPowerUpUnlockPopup(PowerUpType puType)
	{
	}

	public void ShowStarterPackPopup(int packNumber)
	{
	}

	public Sprite smallTitleBg;

	public Sprite bigTitleBg;

	public Camera MainCamera()
	{
		return default;
	}

	public void ShowWarningPopup(Action exitAction, string title, string message)
	{
	}

	public void SwitchToLevelSelectScene()
	{
	}

	public void ReplayCurrentLevel(LevelData levelData, bool flag)
	{
	}

	public void PlayNextLevel(LevelData levelData)
	{
	}

	public void ShowPowerUpPurchasePopup(PowerUpType puType, bool flag)
	{
	}

	public void BeginLevel(LevelData levelData, bool flag)
	{
	}

	public Sprite hardCoinIconSprite;

	public void LifePurchasePopupDidExit()
	{
	}

	public void ShowFriendsDialog(BaklavaMessageType messageType, bool flag)
	{
	}

	public enum ImageSetType
	{
		IPhoneFour,
		IPhoneFive,
		IPad,
		IPadRetina,
	}
}
