/*
 * Drives one level's lifecycle in the game scene. Awake resolves the shared instance, builds level
 * statistics and instantiates the device-specific resources prefab. Start picks the top panel,
 * initialises the board, attaches any tutorial and may hold input back until one introductory
 * popup appears. During play, SetGameInputEnabled combines the game's own input flag with the
 * initial-popup wait, and BoardWillMixItems shuts board input off while the board mixes. LevelWon
 * and LevelLost set gameover once, then schedule the end sequence with Invoke calls by method
 * name, so renaming those methods without updating the strings stops those steps from running.
 */
using UnityEngine;
using System.Collections;
using Baklava;
using Holoville.HOTween;

public class GameController : MonoBehaviour {

	public GameObject GameResourcesIPhonePrefab;
	public GameObject GameResourcesIPadPrefab;
	public GameObject GameResourcesIPadRetinaPrefab;
	
	public Board board;
	private BoardInput boardInput;
	private static GameController _shared = null;
	/// <summary>
	/// Lazily finds the scene's GameController on first access and seeds its levelData from the
	/// UI's current level, falling back to the data for index 9 when none is set; later reads
	/// return the cached instance.
	/// </summary>
	public static GameController shared {
		get {
			if (_shared == null) {
				_shared = (GameController)FindObjectOfType(typeof(GameController));
				LevelData data = UIController.shared.currentLevelData;
				if (data == null) {
					// pick some default
					data = LevelData.LevelDataForLevelIndex(9);
				}
				// make sure to get the proper one
				_shared.levelData = data;
			}
			return _shared;
		}
	}
	public LevelData levelData;
	public LevelStats levelStats;
	public GameObject mixer;
	public GameObject shufflingLabel;
	public GameObject levelCompleteAnimation;
	public GameObject levelCompleteBadgeAnimation;
	public SpriteRenderer levelCompleteBadgeSpriteRenderer;
	/// <summary>
	/// Set when a win or loss is registered, so the end sequence runs once; only
	/// ContinueGameWithExtraMovesOrTime clears it.
	/// </summary>
	public bool gameover;
	public GameObject ordersBackground;
	public GameObject tugBackground;
	/// <summary>
	/// The game's own input permission; applied input also requires that no initial popup is
	/// pending.
	/// </summary>
	private bool gameInputEnabled = true;
	
	public void LevelLost(bool offerExtraMoves = true) {
		if (!gameover) {
			gameover = true;
			SetGameInputEnabled(false);
			
			//add cosmetic delay if we have a timer
			float delay = 0.5f;
			// Example: with an extra-moves offer on a timed level the popup waits 1.5 s; otherwise
			// either path waits 0.5 s.
			if (offerExtraMoves && levelData.doesHaveTimeLimit) {
				delay += 1f;
			}
			if (offerExtraMoves) {
				Invoke("ShowLevelEndMoveOfferPopup", delay); //give time to explosions
			}else {
				Invoke("LevelReallyLost", delay);
			}
		}
	}
	
	void ShowLevelEndMoveOfferPopup() {
		UIController.shared.ShowLevelEndMoveOfferPopup(levelData);
	}
	
	/// <summary>
	/// Declining goes straight to the failure popup, achievement update and loss logging, with no
	/// extra delay.
	/// </summary>
	public void UserRefusedExtraMovesOffer() {
		LevelReallyLost();
	}
	
	void LevelReallyLost() {
		UIController.shared.ShowLevelEndFailedPopup(levelData);
		BaklavaAchievementManager.shared.LevelLostWithStats(levelStats);
		LanbeVanAdManager.LogCurrentLevelLost("Actual", levelData);
	}
	
	void ShowLevelWonView() {
		AudioManager audioManager = UIController.shared.audioManager;
		audioManager.PlaySound(audioManager.levelComplete);
		
		levelStats.LevelWon();
		UserData.current.LevelCompleteWithStats(levelStats);
		
		float delay = 0.25f;
		if (levelData.levelType != LevelData.LevelType.Tutorial) {
			levelCompleteAnimation.SetActive(true);
			delay = 2.5f;
		}
		
		BaklavaAchievementManager.shared.LevelWonWithStats(levelStats);
		
		Invoke("ShowLevelWonPopup", delay);
	}
	
	void ShowLevelWonPopup() {
		UIController.shared.ShowLevelEndSuccessPopup(levelData);
	}
	
	/// <summary>
	/// Receives remaining moves on move-limited levels and remaining time otherwise; the tutorial
	/// path passes 0, which skips the bonus step.
	/// </summary>
	public void LevelWon(int numMovesOrTimeLeft) {
		if (!gameover) {

			if (levelData.doesHaveMoveLimit) {
				levelStats.movesLeftWhenGoalsComplete = numMovesOrTimeLeft;
			}

			UserData.current.RefundLifeAfterLevelWon();

			if (levelData.doesHaveTimeLimit) {
				// One bonus item per started 6 units left: 14 gives 14 / 6 = 2, plus 1 for
				// remainder 2, so 3; 12 gives exactly 2.
				movesToTurnIntoSuperItems = numMovesOrTimeLeft / 6;
				if (numMovesOrTimeLeft % 6 > 0) {
					movesToTurnIntoSuperItems += 1;
				}
			} else {
				movesToTurnIntoSuperItems = numMovesOrTimeLeft;
			}
			
			gameover = true;
			SetGameInputEnabled(false);
			if (levelData.levelType == LevelData.LevelType.Goals) {
				Invoke("ShowBadgeAnimation", 0.5f);
			}
			// With bonus items to create, the won view is scheduled later by BonusExplosionsOver
			// rather than here.
			if (movesToTurnIntoSuperItems > 0) {
				Invoke("AuxLevelWon", 1.5f);
			} else {
				Invoke("ShowLevelWonView", 1f);
			}
			LanbeVanAdManager.LogCurrentLevelWon(levelData);
		}
	}

	void ShowBadgeAnimation()
	{
		if (levelData.levelType == LevelData.LevelType.Goals) {
			levelCompleteBadgeAnimation.SetActive(true);
			// The offset scales with the panel: at world y scale 2 the badge sits 0.6 units below
			// the top background.
			float offsetToBottomOfPanel = 0.3f * currentPanel.transform.lossyScale.y;
			levelCompleteBadgeAnimation.transform.position = currentPanel.topBackgroundRenderer.transform.position - new Vector3(0f, offsetToBottomOfPanel);
		}
	}
	
	void AuxLevelWon() {
		board.CreateBonusSuperItems(movesToTurnIntoSuperItems);
		// Reset after use so the count does not carry into a later LevelWon.
		movesToTurnIntoSuperItems = 0;
	}
	
	/// <summary>
	/// Clears gameover so later wins or losses are handled again; a level with both limits gets
	/// only the 5 moves, since the move limit is checked first.
	/// </summary>
	public void ContinueGameWithExtraMovesOrTime() {
		int extraMoves = 5;
		float extraSeconds = 30;
		
		gameover = false;
		SetGameInputEnabled(true);
		if (levelData.doesHaveMoveLimit) {
			currentPanel.AddExtraMoves(extraMoves);
		}else if (levelData.doesHaveTimeLimit) {
			currentPanel.AddExtraTime(extraSeconds);
		}

		EventManager.NextMoveWillBegin();
		UserData.current.ExtraMovesUsed();
	}
	
	public void BonusExplosionsOver() {
		Invoke("ShowLevelWonView", 1.0f);
	}
	
	/// <summary>
	/// Uses the game flag alone, not the popup wait, so pausing works while an introductory popup
	/// holds board input off.
	/// </summary>
	private bool CanPause()
	{
		return gameInputEnabled && !gameover;
	}
	
	void PauseButtonPressed() {
		if (CanPause()) {
			PauseGame();
			UIController.shared.ShowPausePopup(levelData);
		}
	}
	
	public void PauseGame() {
		SetGameInputEnabled(false);
		currentPanel.Pause();
	}
	
	public void ResumeGame() {
		SetGameInputEnabled(true);
		currentPanel.Resume();
	}
	
	public void SetGameInputEnabled(bool isEnabled) {
		gameInputEnabled = isEnabled;
		// Example: gameInputEnabled true with a popup pending applies false; callers that pass
		// gameInputEnabled back in just re-apply this combination after the wait flag changes.
		bool isInputEnabled = gameInputEnabled && !waitForInitialPopup;
		// Null checks let this run before Start has assigned boardInput and currentPanel.
		if (boardInput != null) {
			boardInput.SetInputEnabled(isInputEnabled);
		}
		if (currentPanel != null) {
			currentPanel.SetInputEnabled(isInputEnabled);
		}
	}

	void Awake() {
		
		// Reading shared forces the lazy lookup that sets levelData, which must happen before
		// levelStats is built from it.
		_shared = shared;
		//setup level stats
		this.levelStats = new LevelStats(levelData);

		//store game resources, allowing for detection of IPhone5+ later, if necessary
		GameObject prefab = null;
		// Both iPhone image sets share one prefab; the instance is published through
		// GameResources._shared and parented beside this controller.
		switch (UIController.imageSetType) {
		case UIController.ImageSetType.IPhoneFour:
			prefab = GameResourcesIPhonePrefab;
			break;
		case UIController.ImageSetType.IPhoneFive:
			prefab = GameResourcesIPhonePrefab;
			break;
		case UIController.ImageSetType.IPad:
			prefab = GameResourcesIPadPrefab;
			break;
		case UIController.ImageSetType.IPadRetina:
			prefab = GameResourcesIPadRetinaPrefab;
			break;
		}

		GameObject o = (GameObject) Instantiate(prefab);
		GameResources._shared = o.GetComponent<GameResources>();
		o.transform.parent = this.transform.parent;
	}

	// returns whether the back button press was consumed (pausing the game)
	public bool ConsumeBackButtonPress() {
		if (CanPause()) {
			PauseButtonPressed();
			return true;
		}
		return false;
	}
	
	void Start () {
		
		GameObject backgroundObject = null;
		// Tutorial levels reuse the orders background; the chosen object supplies the TopPanel
		// that pausing, extra moves and input gating act on.
		switch (levelData.levelType) {
		case LevelData.LevelType.Goals:
			backgroundObject = ordersBackground;
			break;
		case LevelData.LevelType.TugOfWar:
			backgroundObject = tugBackground;
			break;
		case LevelData.LevelType.Tutorial:
			backgroundObject = ordersBackground;
			break;
		}
		backgroundObject.SetActive(true);
		currentPanel = backgroundObject.GetComponent<TopPanel>();
		currentPanel.levelStats = levelStats;
		
		board.InitGame(); // initialize the board
		
		boardInput = board.GetComponent<BoardInput>();
		
		if (levelData.hasTutorial) {
			// The event is static, so this handler is removed in OnDestroy to keep it from
			// outliving the scene.
			EventManager.OnTutorialComplete += OnTutorialComplete;
			currentTutorial = ((GameObject) Instantiate(GameResources.shared.tutorialPrefab)).GetComponent<Tutorial>();
			currentTutorial.Init(board, levelData.tutorialSteps);
		}
		
		// Show relevant popups
		PowerUpType powerUpToDisplay = UserData.current.ShouldDisplayPowerUpUnlockAtLevelStart(levelData);
		if (powerUpToDisplay != PowerUpType.Undefined) {
			StartWaitingForInitialPopup();
			StartCoroutine(ShowPowerUpUnlockPopup(powerUpToDisplay));
		} else if (UserData.current.ShouldIntroduceFirstStarterPack()) {
			StartWaitingForInitialPopup();
			Invoke("ShowFirstStarterPack", 1.0f);
		} else if (UserData.current.ShouldIntroduceSecondStarterPack()) {
			StartWaitingForInitialPopup();
			Invoke("ShowSecondStarterPack", 1.0f);
		} else if (levelData.levelIndex == 3) {
			StartWaitingForInitialPopup();
			Invoke("ShowProductIntro", 0.5f);
		}

		levelCompleteAnimation.transform.position = Vector3.zero;
		
		// Applies the combined input state now that boardInput and currentPanel exist.
		SetGameInputEnabled(gameInputEnabled);
	}

	IEnumerator ShowPowerUpUnlockPopup(PowerUpType puType)
	{
		yield return new WaitForSeconds(1f);
		UIController.shared.ShowPowerUpUnlockPopup(puType);
		EndWaitingForInitialPopup();
	}
	
	GameObject blackLayer;
 
	void ShowProductIntro()
	{
		GameObject intro = (GameObject) Instantiate(GameResources.shared.levelStartProductInfo);
		intro.transform.position = Vector3.zero;
		intro.GetComponent<ProductIntro>().Show();
		// The dim layer is built only once; scaling a pixel to 50 times the world size covers the
		// screen, and sorting order -1 draws it below UI-layer sprites with higher order.
		if (blackLayer == null) {
			GameResources res = GameResources.shared;
			
			blackLayer = res.SpriteObject(res.blackPixel);
			SpriteRenderer renderer = blackLayer.GetComponent<SpriteRenderer>();
			renderer.sortingLayerName = "UILayer";
			renderer.sortingOrder = -1;
			blackLayer.transform.position = Vector3.zero;
			Vector2 size = Functions.GetWorldSize();
			blackLayer.transform.localScale = new Vector3(size.x * 50, size.y * 50, 1f);
			
			TweenUtils.Fade(renderer, 0.3f, 0.5f);
		}
	}
	
	public void ProductIntroLeftScene()
	{
		EndWaitingForInitialPopup();
		
		Color fadeOffState = new Color(1f, 1f, 1f, 0);
		// Fades the dim layer to transparent over 0.5 s and destroys it when done, so a later
		// intro builds a fresh one.
		TweenParms parms = new TweenParms().Prop("color", fadeOffState, false).OnComplete(BlackLayerLeftScene);
		HOTween.To(blackLayer.GetComponent<SpriteRenderer>(), 0.5f, parms);
	}
	
	void BlackLayerLeftScene()
	{
		Destroy(blackLayer);
		blackLayer = null;
	}

	void ShowFirstStarterPack()
	{
		UIController.shared.ShowStarterPackPopup(1);
		EndWaitingForInitialPopup();
	}

	void ShowSecondStarterPack()
	{
		UIController.shared.ShowStarterPackPopup(2);
		EndWaitingForInitialPopup();
	}

	/// <summary>
	/// While true, applied input is blocked without changing gameInputEnabled.
	/// </summary>
	bool waitForInitialPopup = false;
	void StartWaitingForInitialPopup()
	{
		waitForInitialPopup = true;
		SetGameInputEnabled(gameInputEnabled);
	}

	void EndWaitingForInitialPopup()
	{
		waitForInitialPopup = false;
		SetGameInputEnabled(gameInputEnabled);
	}



	void OnDestroy()
	{
		Unsubscribe();
	}

	void Unsubscribe()
	{
		// Removing a handler that was never added does nothing, so this also holds for levels
		// without a tutorial.
		EventManager.OnTutorialComplete -= OnTutorialComplete;
	}

	void OnTutorialComplete(Tutorial tutorial)
	{
		if (levelData.endLevelAfterTutorialComplete) {
			LevelWon(0);
		}
	}
	
	/// <summary>
	/// Set by LevelWon and consumed by AuxLevelWon.
	/// </summary>
	int movesToTurnIntoSuperItems;
	float mixerVisibleDuration;
	float inputDisableDuration;
	Tutorial currentTutorial;

	public void BoardWillMixItems(float aMixerVisibleDuration,
	                              float anInputDisableDuration, float startDelay, bool isMixer) {
		this.mixerVisibleDuration = aMixerVisibleDuration;
		this.inputDisableDuration = anInputDisableDuration;
		// Board input alone is turned off here; after inputDisableDuration MixingEnded gives it back
		// what the game allows, so a pause or game over during the mix keeps it off.
		boardInput.SetInputEnabled(false);
		if (isMixer) {
			Invoke("StartMixer", startDelay);
			
		}else {
			Invoke("StartShuffle", startDelay);
		}
	}
	
	void StartShuffle()
	{
		shufflingLabel.SetActive(true);
		// Both timers start together from here: the label hides after mixerVisibleDuration and
		// input returns after inputDisableDuration, independently of each other.
		Invoke("RemoveShufflingText", mixerVisibleDuration);
		Invoke("MixingEnded", inputDisableDuration);
	}

	void StartMixer() {
		this.mixer.SetActive(true);
		this.mixer.GetComponent<Animator>().SetBool("mixing", true);
		Invoke("RemoveMixer", mixerVisibleDuration);
		Invoke("MixingEnded", inputDisableDuration);
		
		AudioManager audioManager = UIController.shared.audioManager;
		audioManager.PlaySound(audioManager.powerUpMixer);
	}

	void RemoveShufflingText()
	{
		this.shufflingLabel.SetActive(false);
	}
	
	void RemoveMixer() {
		this.mixer.SetActive(false);
		this.mixer.GetComponent<Animator>().SetBool("mixing", false);
	}
	
	void MixingEnded() {
		SetGameInputEnabled(gameInputEnabled);
	}

	public PowerUpPanel powerUpPanel;
	public TopPanel currentPanel;
}
