using System;
using System.Collections.Generic;
using UnityEngine;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

/// <summary>
/// Lives in the entry scene and is kept across scenes. Brings the app up, keeps the popup stack
/// (the last one shown is on top), starts and ends levels and takes the map's buttons.
/// </summary>
public class UIController : MonoBehaviour
{
	private static UIController _shared = null;
	public static UIController shared
	{
		get
		{
			if(_shared == null)
			{
				_shared = (UIController)FindObjectOfType(typeof(UIController));
			}
			return _shared;
		}
	}

	public enum ImageSetType
	{
		IPhoneFour,
		IPhoneFive,
		IPad,
		IPadRetina,
	}

	public static UIController.ImageSetType imageSetType = ImageSetType.IPhoneFive;

	public Camera uiCamera;
	public Camera mainCamera;
	public AudioManager audioManager;
	public UIResources resources;
	public GameObject bigPopupCommonPrefab;
	public Sprite smallTitleBg;
	public Sprite bigTitleBg;
	public Sprite hardCoinIconSprite;
	public GameSparksUnity gameSparks;
	public GameObject waitLayer;

	public LevelData currentLevelData;

	public bool dashboardOnScreen = true;

	/// <summary>
	/// StartWait and EndWait nest: the wait layer stays up until every StartWait has its EndWait.
	/// </summary>
	public int waitCount = 0;

	List<BaklavaPopup> popups = new List<BaklavaPopup>();

	bool mapShown = false;
	bool mapAdTried = false;
	bool didShowUpdatePrompt = false;
	bool didShowSpecialGift = false;
	bool didShowDailyGift = false;

	public static string VersionString()
	{
		return "1.0.0";
	}

	public static int BuildVersion()
	{
		return 100;
	}

	public static string VersionDisplayString()
	{
		return "v" + VersionString() + " (" + BuildVersion() + ")";
	}

	public Camera UICamera()
	{
		return uiCamera;
	}

	public Camera MainCamera()
	{
		return mainCamera;
	}

	void Awake()
	{
		_shared = this;
		DontDestroyOnLoad(gameObject);
		waitLayer.SetActive(false);
	}

	void Start()
	{
		AuthenticationManager.shared.DidLoadEntryScene();

		BaklavaAchievementManager.shared.Init();
		BaklavaAchievementManager.shared.GameInittedToSplashScreen();
		// Push: registered after sign-in; Fox's push id goes to AuthenticationManager, which holds it
		// until the handshake.
		AuthenticationManager.OnGSAuthChange += (bool status) => LanbeVanAdManager.RegisterForPush();
		FoxPlugin.OnRegisteredForRemoteNotifications += AuthenticationManager.shared.RegisterPushId;
		AuthenticationManager.shared.Init(gameSparks);
		LanbeVanAdManager.StartSession();
		NotificationManager.AppLaunched();

		AuthenticationManager.shared.WillLoadMapSceneFromEntry();
		Application.LoadLevel("Map");
	}

	void OnLevelWasLoaded(int level)
	{
		popups.RemoveAll(p => p == null);
		mapShown = (Application.loadedLevelName == "Map");
		if(mapShown)
		{
			mapAdTried = false;
			AuthenticationManager.shared.DidLoadMapScene();
			ShowMapPopups();
		}
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			BaklavaPopup top = TopPopup();
			if(top != null)
			{
				top.ConsumeBackButtonPress();
			}
			else if(FindObjectOfType(typeof(GameController)) != null)
			{
				GameController.shared.ConsumeBackButtonPress();
			}
		}

		// The handshake answer comes a frame or more after the start, so the map checks run again
		// once it is in.
		if(mapShown && !mapAdTried && HandShakeManager.shared.didReceiveHandShake)
		{
			ShowMapPopups();
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		AuthenticationManager.shared.ApplicationPauseStatus(pauseStatus);
		if(pauseStatus)
		{
			NotificationManager.AppWillQuit();
			BaklavaAchievementManager.shared.Save();
		}
	}

	void OnApplicationQuit()
	{
		AuthenticationManager.shared.ApplicationQuit();
		NotificationManager.AppWillQuit();
		BaklavaAchievementManager.shared.Save();
	}

	/// <summary>
	/// Each of these shows once per app run. The popups are stacked, so the last one shown is seen
	/// first. The map ad is tried once per visit of the map, after the handshake.
	/// </summary>
	void ShowMapPopups()
	{
		HandShakeManager handShake = HandShakeManager.shared;

		if(!didShowDailyGift && UserData.current.DailyBonusCodeToShow() > 0)
		{
			didShowDailyGift = true;
			DailyGiftPopup dailyGift = LoadPopup<DailyGiftPopup>();
			dailyGift.Init(this);
			dailyGift.ConfigureForBonusCode(UserData.current.DailyBonusCodeToShow());
			PushPopup(dailyGift);
		}

		if(!didShowSpecialGift && handShake.specialGift != null)
		{
			didShowSpecialGift = true;
			HardCoinGiveAwayPopup giveAway = LoadPopup<HardCoinGiveAwayPopup>();
			giveAway.Init(this);
			giveAway.ConfigureForSpecialGift(handShake.specialGift, null);
			PushPopup(giveAway);
		}

		HandShakeManager.NewsItem news = handShake.GetNews();
		if(news != null)
		{
			NewsPopup newsPopup = LoadPopup<NewsPopup>();
			newsPopup.InitWithNews(this, news);
			PushPopup(newsPopup);
		}

		if(!didShowUpdatePrompt && handShake.shouldPromptUpdate)
		{
			didShowUpdatePrompt = true;
			ShowWarningPopup(null, "UPDATE/TITLE", "UPDATE/MESSAGE");
		}

		if(handShake.didReceiveHandShake)
		{
			mapAdTried = true;
			handShake.ShouldShowMapAd();
		}
	}

	#region Popup stack

	public BaklavaPopup TopPopup()
	{
		popups.RemoveAll(p => p == null);
		return popups.Count > 0 ? popups[popups.Count - 1] : null;
	}

	T LoadPopup<T>() where T : BaklavaPopup
	{
		GameObject popupObject = (GameObject)Instantiate(Resources.Load("Popups/" + typeof(T).Name));
		return popupObject.GetComponent<T>();
	}

	/// <summary>
	/// The popup must have had its Init. It goes above the current top one, which leaves the
	/// screen for now.
	/// </summary>
	void PushPopup(BaklavaPopup popup)
	{
		BaklavaPopup below = TopPopup();
		popup.SetSortingOrder(below != null ? below.sortingOrder + 10 : 10);
		popups.Add(popup);

		if(below != null)
		{
			below.SwitchToState(PopupState.OffScreenTemporary);
		}
		dashboardOnScreen = popup.wantsDashboard;
		popup.SwitchToState(PopupState.OnScreenOnTop);
	}

	public void DismissBaklavaPopup(BaklavaPopup popup)
	{
		bool wasOnTop = (popup == TopPopup());
		popups.Remove(popup);
		popup.SwitchToState(PopupState.OffScreenPermanent);

		BaklavaPopup top = TopPopup();
		if(wasOnTop && top != null)
		{
			dashboardOnScreen = top.wantsDashboard;
			top.SwitchToState(PopupState.OnScreenOnTop);
		}
	}

	public void StartWait(bool flag)
	{
		waitCount++;
		waitLayer.SetActive(true);
	}

	public void EndWait()
	{
		waitCount = Mathf.Max(0, waitCount - 1);
		waitLayer.SetActive(waitCount > 0);
	}

	#endregion

	#region Map buttons

	/// <summary>
	/// levelNumber starts at 1. A locked level does nothing; a level behind a road block shows
	/// how long it still holds.
	/// </summary>
	public void LevelButtonPressed(int levelNumber)
	{
		int levelIndex = levelNumber - 1;
		if(levelIndex >= LevelData.numLevels || !UserData.current.IsLevelUnlocked(levelIndex))
		{
			return;
		}

		long secondsLeft = UserData.current.SecondsTillLevelOpens(levelIndex);
		if(secondsLeft > 0)
		{
			string timeLeft = string.Format("{0}:{1:00}:{2:00}", secondsLeft / 3600, (secondsLeft / 60) % 60, secondsLeft % 60);
			ShowWarningPopup(null, "ROADBLOCK/TITLE", string.Format(I2.Loc.LocalizationManager.GetTermTranslation("ROADBLOCK/MESSAGE"), timeLeft));
			return;
		}

		ShowLevelStartPopup(LevelData.LevelDataForLevelIndex(levelIndex));
	}

	public void HelpButtonPressed()
	{
		HelpPopup popup = LoadPopup<HelpPopup>();
		popup.Init(this);
		PushPopup(popup);
	}

	public void CreditsButtonPressed()
	{
		CreditsPopup popup = LoadPopup<CreditsPopup>();
		popup.Init(this);
		PushPopup(popup);
	}

	public void StoreButtonPressed()
	{
		ShowHardCoinPopup();
	}

	public void LivesButtonPressed()
	{
		ShowLifePurchasePopup();
	}

	public void AchievementsButtonPressed()
	{
		BaklavaAchievementManager.shared.ShowAchievementsViewController();
	}

	public void GooglePlayButtonPressed()
	{
		BaklavaAchievementManager.shared.GooglePlayLoginButtonPressed();
	}

	public void FacebookButtonPressed()
	{
		if(AuthenticationManager.shared.IsFacebookLoggedIn())
		{
			AuthenticationManager.shared.UserPressedFacebookLogOutButton();
		}
		else
		{
			AuthenticationManager.shared.UserPressedFacebookLogInButton();
		}
	}

	public void CornerAdButtonPressed()
	{
		LanbeVanAdManager.ShowCornerInterstitial();
	}

	#endregion

	#region Level flow

	public void ShowLevelStartPopup(LevelData levelData)
	{
		LevelStartPopup popup = LoadPopup<LevelStartPopup>();
		popup.Init(this);
		popup.LoadLevelData(levelData);
		PushPopup(popup);
	}

	/// <summary>
	/// Takes a life first (none left: the lives popup). A boss level goes through BossStartPopup,
	/// which comes back through ContinueFromBossPopup.
	/// </summary>
	public void BeginLevel(LevelData levelData, bool flag)
	{
		if(!UserData.current.UseLifeForLevelStart())
		{
			ShowLifePurchasePopup();
		}
		else if(levelData.levelType == LevelData.LevelType.TugOfWar)
		{
			BossStartPopup popup = LoadPopup<BossStartPopup>();
			popup.Init(this);
			popup.LoadLevelData(levelData);
			PushPopup(popup);
		}
		else
		{
			LoadGameScene(levelData);
		}
	}

	public void ContinueFromBossPopup(LevelData levelData)
	{
		LoadGameScene(levelData);
	}

	void LoadGameScene(LevelData levelData)
	{
		currentLevelData = levelData;
		LanbeVanAdManager.LogCurrentLevelStart(levelData);
		Application.LoadLevel("Game");
	}

	public void ShowLevelEndMoveOfferPopup(LevelData levelData)
	{
		LevelEndExtraMoveOffer popup = LoadPopup<LevelEndExtraMoveOffer>();
		popup.InitWithLevelData(levelData, this);
		popup.LoadLevelData(levelData);
		PushPopup(popup);
	}

	public void ShowLevelEndFailedPopup(LevelData levelData)
	{
		LevelEndFailPopup popup = LoadPopup<LevelEndFailPopup>();
		popup.Init(this);
		popup.LoadLevelData(levelData);
		PushPopup(popup);
	}

	public void ShowLevelEndSuccessPopup(LevelData levelData)
	{
		HandShakeManager.shared.ShouldShowLevelWonAd();
		LevelEndSuccessPopup popup = LoadPopup<LevelEndSuccessPopup>();
		popup.Init(this);
		popup.LoadLevelData(levelData);
		PushPopup(popup);
	}

	public void ShowPausePopup(LevelData levelData)
	{
		PausePopup popup = LoadPopup<PausePopup>();
		popup.Init(this);
		popup.LoadLevelData(levelData);
		PushPopup(popup);
	}

	public void ReplayCurrentLevel(LevelData levelData, bool flag)
	{
		LevelStartPopup popup = LoadPopup<LevelStartPopup>();
		popup.InitForReplay(this);
		popup.LoadLevelData(levelData);
		PushPopup(popup);
	}

	/// <summary>
	/// Shown over the finished level; closing it without playing goes back to the map.
	/// </summary>
	public void PlayNextLevel(LevelData levelData)
	{
		int nextIndex = levelData.levelIndex + 1;
		if(nextIndex >= LevelData.numLevels)
		{
			LevelsCompletePopup popup = LoadPopup<LevelsCompletePopup>();
			popup.Init(this);
			popup.onDidExitAction = SwitchToLevelSelectScene;
			PushPopup(popup);
		}
		else
		{
			ShowLevelStartPopup(LevelData.LevelDataForLevelIndex(nextIndex));
			TopPopup().onDidExitAction = ReturnToMapIfNoLevel;
		}
	}

	void ReturnToMapIfNoLevel()
	{
		if(currentLevelData == null)
		{
			SwitchToLevelSelectScene();
		}
	}

	public void SwitchToLevelSelectScene()
	{
		AuthenticationManager.shared.WillLoadMapSceneFromGame();
		Application.LoadLevel("Map");
	}

	/// <summary>
	/// In a game scene the lives popup came from a level that couldn't start, so the map follows.
	/// </summary>
	public void LifePurchasePopupDidExit()
	{
		if(Application.loadedLevelName == "Game")
		{
			SwitchToLevelSelectScene();
		}
	}

	#endregion

	#region Other popups

	public void ShowPowerUpUnlockPopup(PowerUpType puType)
	{
		PowerUpUnlockPopup popup = LoadPopup<PowerUpUnlockPopup>();
		popup.Init(this);
		popup.ConfigureForPowerUpType(puType);
		PushPopup(popup);
	}

	public void ShowStarterPackPopup(int packNumber)
	{
		StarterPackPopup popup = LoadPopup<StarterPackPopup>();
		popup.Init(this);
		popup.ConfigureForPack(packNumber);
		PushPopup(popup);
	}

	public void ShowPowerUpPurchasePopup(PowerUpType puType, bool flag)
	{
		PowerUpPurchasePopup popup = LoadPopup<PowerUpPurchasePopup>();
		popup.Init(this);
		popup.ConfigureForPowerUpType(puType);
		PushPopup(popup);
	}

	public void ShowNeededPurchasePopup(BaklavaTransactions.TransactionPossibility possibility)
	{
		if(possibility == BaklavaTransactions.TransactionPossibility.NeedsHardCoins)
		{
			ShowHardCoinPopup();
		}
		else if(possibility == BaklavaTransactions.TransactionPossibility.NeedsSoftCoins)
		{
			ShowWarningPopup(null, "WARNING/TITLE", "STORE/NOT_ENOUGH_SOFT");
		}
	}

	/// <summary>
	/// Title and message may be terms or plain text. exitAction runs once the popup has left the
	/// screen; it may be null.
	/// </summary>
	public void ShowWarningPopup(Action exitAction, string title, string message)
	{
		WarningPopup popup = LoadPopup<WarningPopup>();
		popup.Init(this);
		popup.SetTitleAndMessage(title, message);
		popup.onDidExitAction = exitAction;
		PushPopup(popup);
	}

	void ShowHardCoinPopup()
	{
		HardCoinPopup popup = LoadPopup<HardCoinPopup>();
		popup.Init(this);
		PushPopup(popup);
	}

	void ShowLifePurchasePopup()
	{
		LifePurchasePopup popup = LoadPopup<LifePurchasePopup>();
		popup.Init(this);
		PushPopup(popup);
	}

	#endregion

	#region Facebook friends

	/// <summary>
	/// Each friend picked in the Facebook dialog gets one GameSparks message of that type.
	/// </summary>
	public void ShowFriendsDialog(BaklavaMessageType messageType, bool flag)
	{
		string message = (messageType == BaklavaMessageType.LifeSent) ? "Here is a life for you!" : "Could you send me a life?";
		FB.AppRequest(message, null, null, null, null, DataFunctions.MessageDataString(messageType, null), "Baklava", (FBResult result) => {
			FriendsDialogAnswered(messageType, result);
		});
	}

	void FriendsDialogAnswered(BaklavaMessageType messageType, FBResult result)
	{
		// A cancelled dialog answers without "to".
		IDictionary<string, object> answer = GSJson.From(result.Text) as IDictionary<string, object>;
		if(answer == null || !answer.ContainsKey("to"))
		{
			return;
		}

		List<object> recipients = (List<object>)answer["to"];
		foreach(string recipient in recipients)
		{
			new LogEventRequest().SetEventKey("SendMessage").
				SetEventAttribute("TO", recipient).
				SetEventAttribute("DATA", DataFunctions.MessageDataString(messageType, null)).
				Send((LogEventResponse response) => {});
		}

		if(messageType == BaklavaMessageType.LifeRequested && recipients.Count >= 3)
		{
			BaklavaAchievementManager.shared.RequestedLifeFromThreeFriends();
		}
		else if(messageType == BaklavaMessageType.LifeSent && recipients.Count > 0)
		{
			BaklavaAchievementManager.shared.GiftedLife();
		}
	}

	#endregion
}
