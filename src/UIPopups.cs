/*
 * Popups shown around level play: an offer to buy more moves or time when a level runs out, fail
 * and success screens, a level start screen with goal icons and power-up buttons, a
 * levels-complete notice, a life refill purchase screen, a news screen and a pause menu. Several
 * popups store the player's choice in a private flag when a button is pressed, ask the controller
 * to dismiss them, and act on that flag only in OnDidExitScreenPermanent, so the next level or
 * scene step starts after the popup has left the screen. Hard-coin purchases go through UserData
 * with success and fail callbacks, and the returned possibility decides whether to wait, warn or
 * ask for a further purchase.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using System;
using TMPro;
using Baklava;

/// <summary>
/// Shown when a level is about to be lost; offers five more moves, or thirty more seconds on timed
/// levels, for hard coins, and previews the goals still left.
/// </summary>
public class LevelEndExtraMoveOffer : SmallBaklavaPopup
{
	public BLocalizeTMPro playOnButtonText;

	public BLocalizeTMPro explanationText;
	
	public SpriteRenderer chefRenderer;

	public GameObject itemsBg;

	public GameObject[] itemBgs;
	public GameObject[] items;
	public TextMeshPro[] numTexts;

	public TextMeshPro moreItemsLabel;

	public Sprite extraTimeChef;

	/// <summary>
	/// Read only when the popup leaves the screen; true sends play on, false ends the level as
	/// refused.
	/// </summary>
	private bool continuePlayingOnExit;

	private bool extraTimeMode;

	/// <summary>
	/// Hard-coin price, used both in the button text and in the purchase call, so the shown and
	/// charged prices stay equal.
	/// </summary>
	private int hCost = 9;

	/// <summary>
	/// Must run before Start, which reads extraTimeMode. The flag is only ever set to true here, so
	/// timed levels switch the texts and chef sprite while others keep the moves wording.
	/// </summary>
	public void InitWithLevelData(LevelData levelData, UIController controller)
	{
		Init(controller);
		if(levelData.doesHaveTimeLimit)
			extraTimeMode = true;
	}

	void Awake()
	{
		base.Awake();
		_wantsDashboard = true;
		keepVisibleForTemporaryOffScreen = true;
	}

	// Use this for initialization
	void Start ()
	{
		if(extraTimeMode)
		{
			explanationText.UpdateStringKey("GAMEPLAY/GET_MORE_TIME");
			// Builds "+", the translated term, two spaces and the price in yellow, replacing the
			// localized key with a fixed string.
			playOnButtonText.UpdateWithStringOverride("+" + I2.Loc.LocalizationManager.GetTermTranslation("GAMEPLAY/30_SECONDS", false) + "  " + Functions.MakeYellow(hCost.ToString()));
			chefRenderer.sprite = extraTimeChef;
		}
		else
		{
			playOnButtonText.UpdateWithStringOverride("+" + I2.Loc.LocalizationManager.GetTermTranslation("GAMEPLAY/5_MOVES", false) + "  " + Functions.MakeYellow(hCost.ToString()));
		}

		// The current panel supplies the live orders and goal count for regular levels.
		TopPanel panel = GameController.shared.currentPanel;

		if(levelData.levelType == LevelData.LevelType.Regular)
		{
			CustomerOrder[] orders = panel.GetOrders();
			int numOrders = orders.Length;
			int numGoalsLeft = panel.NumGoalsLeft();
			// Three slots at most; a slot is filled from the order at the same index, and a slot
			// with no order, or a null one, has its background hidden.
			for(int i = 0; i < 3; i ++)
			{
				if(i < numOrders && orders[i] != null)
				{
					items[i].GetComponent<SpriteRenderer>().sprite = orders[i].orderSpriteObject.GetComponent<SpriteRenderer>().sprite;
					numTexts[i].text = orders[i].GetNumberOfItems().ToString();
				}
				else
				{
					itemBgs[i].SetActive(false);
				}
			}
			// With more than three goals the third slot is replaced by the "more items" label; for
			// example five goals show slots 0 and 1 plus the label.
			if(numGoalsLeft > 3)
			{
				itemBgs[2].SetActive(false);
				moreItemsLabel.gameObject.SetActive(true);
			}
			else
			{
				moreItemsLabel.gameObject.SetActive(false);
				// Re-centres fewer slots: with slot positions x = -2, 0, 2 and one goal, slot 0
				// moves to 0.
				if(numGoalsLeft == 1)
				{
					itemBgs[0].transform.localPosition = itemBgs[1].transform.localPosition;
				}
				else if(numGoalsLeft == 2)
				{
					// With two goals slot 0 moves to the midpoint of slots 0 and 1 and slot 1 to
					// the midpoint of slots 1 and 2, giving -1 and 1 from the example above. Slot
					// 1 is read before it is moved, so the order of these two lines matters.
					itemBgs[0].transform.localPosition = (itemBgs[0].transform.localPosition + itemBgs[1].transform.localPosition) * 0.5f;
					itemBgs[1].transform.localPosition = (itemBgs[1].transform.localPosition + itemBgs[2].transform.localPosition) * 0.5f;
				}
			}
		}
		else if(levelData.levelType == LevelData.LevelType.TugOfWar)
		{
			GameResources resources = GameResources.shared;
			// Tug-of-war goals are item indices into bigPieceSprites and have no counts, so the
			// number texts are hidden.
			List<int> goodItems = levelData.tugGoal.goodItems;
			int numGoodItems = goodItems.Count;
			int numGoalsLeft = numGoodItems; // Should be all of them in the same position
			for(int i = 0; i < 3; i ++)
			{
				if(i < numGoodItems)
				{
					items[i].GetComponent<SpriteRenderer>().sprite = resources.bigPieceSprites[goodItems[i]];
					numTexts[i].gameObject.SetActive(false);
				}
				else
				{
					itemBgs[i].SetActive(false);
				}
			}
			if(numGoalsLeft > 3)
			{
				itemBgs[2].SetActive(false);
				moreItemsLabel.gameObject.SetActive(true);
			}
			else
			{
				moreItemsLabel.gameObject.SetActive(false);
				if(numGoalsLeft == 1)
				{
					itemBgs[0].transform.localPosition = itemBgs[1].transform.localPosition;
				}
				else if(numGoalsLeft == 2)
				{
					itemBgs[0].transform.localPosition = (itemBgs[0].transform.localPosition + itemBgs[1].transform.localPosition) * 0.5f;
					itemBgs[1].transform.localPosition = (itemBgs[1].transform.localPosition + itemBgs[2].transform.localPosition) * 0.5f;
				}
			}
		}
		else // Boss level
		{
			// Boss levels show no goal preview, so the whole items background is hidden.
			itemsBg.SetActive(false);
		}
	}

	/// <summary>
	/// Now means the purchase is underway and the callbacks finish the job; Impossible shows a
	/// warning; any other possibility is passed on so the controller can show the purchase the
	/// player still needs.
	/// </summary>
	void ContinueButtonPressed()
	{
		BaklavaTransactions.TransactionPossibility possibility = UserData.current.BuyExtraMovesWithHardCoin(hCost, ContinuePurchaseSuccess, ContinuePurchaseFail);
		if(possibility == BaklavaTransactions.TransactionPossibility.Now)
		{
			// Good to go
		}
		else if(possibility == BaklavaTransactions.TransactionPossibility.Impossible)
		{
			PurchaseCantBeTried();
		}
		else
		{
			controller.ShowNeededPurchasePopup(possibility);
		}
	}

	/// <summary>
	/// Clears the continue flag so the exit handler reports the offer as refused.
	/// </summary>
	void GiveUpButtonPressed()
	{
		HandShakeManager.shared.ShouldShowLevelLostAd();
		continuePlayingOnExit = false;
		controller.DismissBaklavaPopup(this);
	}

	/// <summary>
	/// The close button also gives the level-lost ad check a chance before the base close;
	/// continuePlayingOnExit is left unchanged, so a refusal follows unless a purchase already set
	/// it.
	/// </summary>
	public override void DefaultCloseButtonPressed()
	{
		HandShakeManager.shared.ShouldShowLevelLostAd();
		base.DefaultCloseButtonPressed();
	}

	protected override void ConfigureCommon()
	{
		common.DisplayCloseButton(true);
		common.DisplayTitle(false);
	}

	protected override void OnWillEnterScreen()
	{
		base.OnWillEnterScreen();
	}
	
	/// <summary>
	/// Ends the wait state, marks the continue choice and dismisses; play resumes only once the
	/// exit handler runs.
	/// </summary>
	void ContinuePurchaseSuccess(GameSparks.Api.Responses.LogEventResponse response)
	{
		UIController.shared.EndWait();
		continuePlayingOnExit = true;
		controller.DismissBaklavaPopup(this);
	}

	void PurchaseCantBeTried()
	{
		controller.ShowWarningPopup(null, "", ""); // For now, only call this if there is a problem we haven't anticipated
	}
	
	/// <summary>
	/// Leaves the popup open after the warning so the player can try again or give up.
	/// </summary>
	void ContinuePurchaseFail(GameSparks.Api.Responses.LogEventResponse response)
	{
		controller.ShowWarningPopup(null, "", ""); // For now, only call this if there is a problem we haven't anticipated
		UIController.shared.EndWait();
	}

	/// <summary>
	/// Tells the game controller the outcome before the base exit work.
	/// </summary>
	protected override void OnDidExitScreenPermanent()
	{
		if(!continuePlayingOnExit)
		{
			GameController.shared.UserRefusedExtraMovesOffer();
		}
		else
		{
			GameController.shared.ContinueGameWithExtraMovesOrTime();
		}

		base.OnDidExitScreenPermanent();
	}
}

/// <summary>
/// Shown when a level is lost; retry replays the same level, closing goes back to level select.
/// </summary>
public class LevelEndFailPopup : BaklavaPopup
{
	private bool restartLevelOnExit;

	void RetryButtonPressed()
	{
		restartLevelOnExit = true;
		controller.DismissBaklavaPopup(this);
	}

	void Awake()
	{
		base.Awake();
		_wantsDashboard = false;
	}
	
	protected override void ConfigureCommon()
	{
		common.DisplayStars(false);
		common.DisplayFacebook(true);
	}

	public override void DefaultCloseButtonPressed()
	{
		controller.SwitchToLevelSelectScene();
		base.DefaultCloseButtonPressed();
	}

	/// <summary>
	/// Top scores are requested for levelIndex + 1, so levelIndex 0 asks for level 1's scores.
	/// </summary>
	public override void LoadLevelData(LevelData aLevelData)
	{
		base.LoadLevelData(aLevelData);
		common.DisplayFacebook(true);
		common.ShowTopScoresForLevel(levelData.levelIndex+1);
	}

	/// <summary>
	/// Replays only when Retry was pressed; the close button has already switched scenes.
	/// </summary>
	protected override void OnDidExitScreenPermanent()
	{
		if(restartLevelOnExit)
		{
			controller.ReplayCurrentLevel(levelData, true);
		}
		
		base.OnDidExitScreenPermanent();
	}
}
/// <summary>
/// Shown when a level is won; displays stars, reward, a star-dependent chef and a score that counts
/// up.
/// </summary>
public class LevelEndSuccessPopup : BaklavaPopup
{
	public Sprite[] chefs;
	public SpriteRenderer[] chefRenderers;
	public TextMeshPro successLabel;
	public TextMeshPro rewardAmountLabel;
	public TextMeshPro scoreAmountLabel;

	private bool playSameLevelOnExit;
	private bool playNextLevelOnExit;

	private int _score;
	private int _displayedScore;
	private int _reward;
	/// <summary>
	/// Stays -1 until Init reads the stats.
	/// </summary>
	private int _numStars = -1;

	void Awake()
	{
		base.Awake();
		_wantsDashboard = false;
	}

	/// <summary>
	/// The setter updates the label, so tweening this property animates the score text. HOTween
	/// finds it by the name "displayedScore", so renaming it breaks the count-up.
	/// </summary>
	public int displayedScore
	{
		get
		{
			return _displayedScore;
		}
		set
		{
			_displayedScore = value;
			scoreAmountLabel.text = _displayedScore.ToString();
		}
	}
	
	public override void LoadLevelData(LevelData aLevelData)
	{
		base.LoadLevelData(aLevelData);
		common.ShowTopScoresForLevel(levelData.levelIndex+1);
	}
	
	/// <summary>
	/// Reads stars, reward and score from the game controller's level stats. The chef for n stars
	/// is at index n - 1, so 3 stars activate chefRenderers[2]; zero stars show no chef.
	/// </summary>
	public override void Init(UIController aController)
	{
		base.Init(aController);
		common.DisplayStars(true);
		common.DisplayFacebook(true);
		LevelStats levelStats = GameController.shared.levelStats;
		_numStars = levelStats.stars;
		_reward = levelStats.reward;
		_score = levelStats.score;
		rewardAmountLabel.text = _reward.ToString();
		common.SetAnimateStars(true);
		common.SetNumStars(_numStars);
		
		if(_numStars > 0)
		{
			chefRenderers[_numStars - 1].sprite = chefs[_numStars - 1];
			chefRenderers[_numStars - 1].gameObject.SetActive(true);
		}
		
		successLabel.text = TextResources.LevelSuccessStringForNumStars(_numStars);
	}

	void ReplayButtonPressed()
	{
		playSameLevelOnExit = true;
		controller.DismissBaklavaPopup(this);
	}

	void NextButtonPressed()
	{
		playNextLevelOnExit = true;
		controller.DismissBaklavaPopup(this);
	}

	public override void DefaultCloseButtonPressed()
	{
		base.DefaultCloseButtonPressed();
	}
	
	/// <summary>
	/// Tweens displayedScore from its current value (0 on a fresh popup) to the final score over
	/// one second while the count sound plays.
	/// </summary>
	protected override void OnDidEnterScreen()
	{
		TweenParms parms = new TweenParms().Prop("displayedScore", _score, false);
		HOTween.To(this, 1f, parms);
		AudioManager audio = controller.audioManager;
		audio.PlaySound(audio.scoreCount);
	}

	/// <summary>
	/// Replay wins over next level, which wins over the close button's return to level select; a
	/// dismissal without any of these starts nothing.
	/// </summary>
	protected override void OnDidExitScreenPermanent()
	{
		if(playSameLevelOnExit)
		{
			controller.ReplayCurrentLevel(levelData, true);
		}
		else if(playNextLevelOnExit)
		{
			controller.PlayNextLevel(levelData);
		}
		else if(exitWithDefaultCloseButton)
		{
			controller.SwitchToLevelSelectScene();
		}
		base.OnDidExitScreenPermanent();
	}
}

/// <summary>
/// Shown before a level starts; shows the goal or boss icon, saved stars, top scores and four
/// power-up buttons that open purchases.
/// </summary>
public class LevelStartPopup : BaklavaPopup
{
	private bool startLevelOnExit;
	private bool forReplay;
	public BLocalizeTMPro levelTextLabel;
	public SpriteRenderer levelTypeSprite;
	
	public Sprite chipsLT;
	public Sprite collectLT;
	public Sprite cookiesLT;
	public Sprite cupcakesLT;
	public Sprite kidLT;
	public Sprite policeLT;
	public Sprite queenLT;
	public Sprite sleepyLT;
	public Sprite toastLT;
	public Sprite colaLT;
	public Sprite togoLT;
	public Sprite dynamicToGoLT;
	public Sprite pizzaSliceLT;


	public PowerUpButton powerUp1;
	public PowerUpButton powerUp2;
	public PowerUpButton powerUp3;
	public PowerUpButton powerUp4;
	
	/// <summary>
	/// Fixed order: index 0 to 3 map to powerUp1 to powerUp4 and to ButtonOne to ButtonFour.
	/// </summary>
	private PowerUpType[] powerUpTypes = new PowerUpType[] {PowerUpType.Glove, PowerUpType.Sponge, PowerUpType.Spatula, PowerUpType.Knife};

	void Awake()
	{
		base.Awake();
		_wantsDashboard = false;
	}
	
	public void PlayButtonPressed()
	{
		startLevelOnExit = true;
		controller.DismissBaklavaPopup(this);
	}

	/// <summary>
	/// Subscribes to user data updates so the power-up counts refresh while the popup is open;
	/// UnsubscribeSubclass removes the same handler.
	/// </summary>
	public override void Init(UIController aController)
	{
		base.Init(aController);
		keepVisibleForTemporaryOffScreen = true;
		EventManager.OnUserDataUpdated += OnUserDataUpdated;
	}
	
	/// <summary>
	/// Replay mode hides the close button later in LoadLevelData, so this must be called before
	/// that load.
	/// </summary>
	public void InitForReplay(UIController aController)
	{
		Init(aController);
		forReplay = true;
	}
	
	protected override void UnsubscribeSubclass()
	{
		EventManager.OnUserDataUpdated -= OnUserDataUpdated;
	}
	
	void OnUserDataUpdated()
	{
		UpdatePowerUpButtons();
	}

	/// <summary>
	/// Goal types without a case return null. ToGoCollect switches to the dynamic sprite only when
	/// a goal is given and its isDynamic is set.
	/// </summary>
	Sprite SpriteForOrderType(GoalType goalType, BaklavaGoal goal = null)
	{
		Sprite sprite = null;
		switch(goalType)
		{
			case GoalType.ClearTiles:
			sprite = chipsLT;
			break;
			
			case GoalType.PieceCollect:
			sprite = collectLT;
			break;
			
			case GoalType.CookieDrop:
			sprite = cookiesLT;
			break;
			
			case GoalType.CupCakes:
			sprite = cupcakesLT;
			break;
			
			case GoalType.Toasts:
			sprite = toastLT;
			break;
			
			case GoalType.Bottles:
			sprite = colaLT;
			break;
			
			case GoalType.ToGoCollect:
			sprite = togoLT;
			if(goal != null && ((ToGoGoal)goal).isDynamic)
				sprite = dynamicToGoLT;
			break;

			case GoalType.PizzaSliceCollect:
			sprite = pizzaSliceLT;
			break;
		}
	
		return sprite;
	}

	/// <summary>
	/// Boss types without a case return null.
	/// </summary>
	Sprite SpriteForBossType(BossType bossType)
	{
		Sprite sprite = null;
		switch(bossType)
		{
			case BossType.Kid:
			sprite = kidLT;
			break;
			
			case BossType.Police:
			sprite = policeLT;
			break;
			
			case BossType.Queen:
			sprite = queenLT;
			break;
			
			case BossType.Sleepy:
			sprite = sleepyLT;
			break;

		}
		return sprite;
	}
	
	public override void LoadLevelData(LevelData aLevelData)
	{
		base.LoadLevelData(aLevelData);
		if(levelData.levelType == LevelData.LevelType.Regular)
		{
			int numGoals = levelData.goals.Count;
			List<BaklavaGoal> goals = levelData.goals;
			
			// One icon is used when there is a single goal or the first two goals share a type;
			// otherwise two icons are built side by side.
			if(numGoals < 2 || goals[0].goalType == goals[1].goalType)
			{
				float originalHeight = levelTypeSprite.bounds.size.y;
				levelTypeSprite.sprite = SpriteForOrderType(goals[0].goalType, goals[0]);
				float newHeight = levelTypeSprite.bounds.size.y;
				Vector3 lTPos = levelTypeSprite.transform.position;
				// Moves the sprite by half the change in height so it grows upward; a height going
				// from 100 to 140 raises it by 20, keeping its lower edge in place when the sprite
				// is centred on its position.
				lTPos.y += newHeight * 0.5f - originalHeight * 0.5f;
				levelTypeSprite.transform.position = lTPos;
			}
			else
			{
				// Builds two new sprite objects under the placeholder's parent, copying its
				// sorting, layer and scale, then hides the placeholder so only the pair is seen.
				GoalType one = goals[0].goalType;
				GoalType two = goals[1].goalType;
				GameResources resources = GameResources.shared;
				GameObject iconOne = new GameObject();
				SpriteRenderer rendOne = iconOne.AddComponent<SpriteRenderer>();
				rendOne.sprite = SpriteForOrderType(one, goals[0]);
				GameObject iconTwo = new GameObject();
				SpriteRenderer rendTwo = iconTwo.AddComponent<SpriteRenderer>();
				rendTwo.sprite = SpriteForOrderType(two, goals[1]);
				iconOne.transform.parent = levelTypeSprite.transform.parent;
				iconTwo.transform.parent = levelTypeSprite.transform.parent;
				Functions.EqualizeSortingToPlaceholder(rendOne, levelTypeSprite);
				Functions.EqualizeSortingToPlaceholder(rendTwo, levelTypeSprite);
				iconOne.layer = levelTypeSprite.gameObject.layer;
				iconTwo.layer = levelTypeSprite.gameObject.layer;
				iconOne.transform.localScale = levelTypeSprite.transform.localScale;
				iconTwo.transform.localScale = levelTypeSprite.transform.localScale;
				float levelSpritesX = levelTypeSprite.transform.localPosition.x;
				// Baseline is the placeholder's lower edge; each icon is raised by half its own
				// height so both bottoms sit on it.
				float levelSpritesY = levelTypeSprite.transform.localPosition.y - levelTypeSprite.GetComponent<SpriteRenderer>().bounds.size.y / 2.0f;
				float widthOne = rendOne.bounds.size.x;
				float widthTwo = rendTwo.bounds.size.x;
				float padding = 60;
				// Centres the pair with a gap equal to padding: centre 0, widths 100 and 80 and
				// padding 60 give oneX = -70 and twoX = 80, so the edges are -120, -20, 40 and
				// 120.
				float oneX = levelSpritesX - ((widthTwo + padding) / 2.0f);
				float twoX = levelSpritesX + ((widthOne + padding) / 2.0f);
				float oneY = levelSpritesY + (rendOne.bounds.size.y / 2.0f);
				float twoY = levelSpritesY + (rendTwo.bounds.size.y / 2.0f);
				float iconsZ = levelTypeSprite.transform.localPosition.z;
				iconOne.transform.localPosition = new Vector3(oneX, oneY, iconsZ + 0.25f);
				// Opposite z offsets keep the two icons from sharing a depth.
				iconTwo.transform.localPosition = new Vector3(twoX, twoY, iconsZ - 0.25f);
				levelTypeSprite.gameObject.SetActive(false);
			}
		}
		else if(levelData.levelType == LevelData.LevelType.TugOfWar)
		{
			float originalHeight = levelTypeSprite.bounds.size.y;
			levelTypeSprite.sprite = SpriteForBossType(levelData.tugGoal.bossType);
			float newHeight = levelTypeSprite.bounds.size.y;
			Vector3 lTPos = levelTypeSprite.transform.position;
			lTPos.y += newHeight * 0.5f - originalHeight * 0.5f;
			levelTypeSprite.transform.position = lTPos;
		}
		UserData userData = UserData.current;
		common.SetAnimateStars(false);
		// Stars shown are the best saved for this level, without animation.
		int starsGained = userData.GetLevelStatus(levelData.levelIndex).starsGained;
		common.SetNumStars(starsGained);
		common.DisplayFacebook(true);
		common.ShowTopScoresForLevel(levelData.levelIndex+1);
		if(forReplay)
			common.DisplayCloseButton(false);
		levelTextLabel.UpdateStringKey(TextResources.LevelTextTerm(levelData));
		UpdatePowerUpButtons();
	}
	
	/// <summary>
	/// Refreshes each button's icon, remaining amount, press rule and lock state; called on every
	/// load and every user data update.
	/// </summary>
	void UpdatePowerUpButtons()
	{
		UserData userData = UserData.current;
		UIResources resources = controller.resources;
		powerUp1.SetPowerUpSprite(resources.PowerUpIconForType(powerUpTypes[0]), powerUpTypes[0]);
		powerUp2.SetPowerUpSprite(resources.PowerUpIconForType(powerUpTypes[1]), powerUpTypes[1]);
		powerUp3.SetPowerUpSprite(resources.PowerUpIconForType(powerUpTypes[2]), powerUpTypes[2]);
		powerUp4.SetPowerUpSprite(resources.PowerUpIconForType(powerUpTypes[3]), powerUpTypes[3]);
		powerUp1.UpdateItemAvailability(userData.AmountLeftForPowerUp(powerUpTypes[0]));
		powerUp2.UpdateItemAvailability(userData.AmountLeftForPowerUp(powerUpTypes[1]));
		powerUp3.UpdateItemAvailability(userData.AmountLeftForPowerUp(powerUpTypes[2]));
		powerUp4.UpdateItemAvailability(userData.AmountLeftForPowerUp(powerUpTypes[3]));
		powerUp1.SetOnlyPressableIfZero(true);
		powerUp2.SetOnlyPressableIfZero(true);
		powerUp3.SetOnlyPressableIfZero(true);
		powerUp4.SetOnlyPressableIfZero(true);
		powerUp1.SetLocked(!userData.IsPowerUpUnlocked(powerUpTypes[0]));
		powerUp2.SetLocked(!userData.IsPowerUpUnlocked(powerUpTypes[1]));
		powerUp3.SetLocked(!userData.IsPowerUpUnlocked(powerUpTypes[2]));
		powerUp4.SetLocked(!userData.IsPowerUpUnlocked(powerUpTypes[3]));
	}
	
	void ButtonOnePressed()
	{
		// Each button opens the purchase popup for the power-up at its matching index.
		UIController.shared.ShowPowerUpPurchasePopup(powerUpTypes[0], true);
	}
	void ButtonTwoPressed()
	{
		UIController.shared.ShowPowerUpPurchasePopup(powerUpTypes[1], true);
	}
	void ButtonThreePressed()
	{
		UIController.shared.ShowPowerUpPurchasePopup(powerUpTypes[2], true);
	}
	void ButtonFourPressed()
	{
		UIController.shared.ShowPowerUpPurchasePopup(powerUpTypes[3], true);
	}
	
	protected override void OnWillEnterScreen()
	{

	}
	
	protected override void OnDidEnterScreen()
	{
		
	}
	
	protected override void OnWillExitScreen ()
	{
	}
	
	/// <summary>
	/// Starts the level only when Play was pressed; any other exit clears the controller's current
	/// level data.
	/// </summary>
	protected override void OnDidExitScreenPermanent()
	{
		if(startLevelOnExit)
		{
			controller.BeginLevel(levelData, true);
		}
		else
		{
			controller.currentLevelData = null;
		}
		base.OnDidExitScreenPermanent();
	}
}
/// <summary>
/// Shown when no more levels are available; OK closes it like the default close button.
/// </summary>
public class LevelsCompletePopup : SmallBaklavaPopup
{
	protected override void ConfigureCommon ()
	{
		common.SetTitleTerm("TITLE/LEVELS_COMING");
		common.DisplayFacebook(true);
		common.DisplayTitle(true);
		common.DisplayStars(false);
	}

	void OKButtonPressed()
	{
		base.DefaultCloseButtonPressed();
	}
}
/// <summary>
/// Shows lives and the time to the next refill, and offers a hard-coin refill or asking Facebook
/// friends for lives.
/// </summary>
public class LifePurchasePopup : SmallBaklavaPopup
{
	public BLocalizeTMPro refillAllLocalizer;
	public TextMeshPro numLivesText;
	public TextMeshPro timeLeftText;
	public SpriteRenderer currencyIconRenderer;
	public GameObject askFriendButton;
	public TextMeshPro askFriendsButtonLabel;

	private UserData userData;
	private bool waitingForFacebookAuthToShowFriends;
	/// <summary>
	/// Starts at -1 so the first Update always writes the time text.
	/// </summary>
	private long displayedTimeLeft = -1;


	void Awake()
	{
		base.Awake();
		_wantsDashboard = true;
		keepVisibleForTemporaryOffScreen = true;
	}

	protected override void InitSubclass()
	{
		// This price is only shown; PurchaseButtonPressed charges a separate literal 9, so both
		// must change together.
		int hCost = 9;
		numLivesText.text = UserData.current.lives.ToString();
		currencyIconRenderer.sprite = controller.hardCoinIconSprite;
		refillAllLocalizer.UpdateWithStringOverride(I2.Loc.LocalizationManager.GetTermTranslation("LIVES/REFILL_ALL", false) + " " + Functions.MakeYellow(hCost.ToString()));
	}

	// Use this for initialization
	void Start ()
	{
		// Caches user data before subscribing, since Update and OnLivesChanged read this field.
		userData = UserData.current;
		Subscribe();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Rebuilds the time string only when the remaining time changes.
		long timeLeft = userData.TimeLeftForLifeRefill();
		if(timeLeft != displayedTimeLeft)
		{
			timeLeftText.text = userData.TimeLeftForLifeRefillString();
			displayedTimeLeft = timeLeft;
		}
	}
	
	void Subscribe()
	{
		// Paired with UnsubscribeSubclass, which removes the same two handlers.
		EventManager.OnLivesChanged += OnLivesChanged;
		AuthenticationManager.OnFacebookAuthChange += OnFacebookAuthChange;
	}
	
	protected override void UnsubscribeSubclass()
	{
		EventManager.OnLivesChanged -= OnLivesChanged;
		AuthenticationManager.OnFacebookAuthChange -= OnFacebookAuthChange;
	}
	
	void OnLivesChanged()
	{
		numLivesText.text = userData.lives.ToString();
	}

	protected override void ConfigureCommon()
	{
		common.DisplayTitle(false);
	}
	
	protected override void OnUserDataUpdated()
	{
		base.OnUserDataUpdated();
		UserData userData = UserData.current;
		numLivesText.text = userData.lives.ToString();
	}
	
	protected override void OnDidExitScreenPermanent()
	{
		controller.LifePurchasePopupDidExit();
	}

	/// <summary>
	/// Logged in opens the friends dialog at once; if login is possible the request waits for the
	/// auth change; otherwise a warning is shown.
	/// </summary>
	void AskFriendsButtonPressed()
	{
		if(AuthenticationManager.shared.IsFacebookLoggedIn())
		{
			controller.ShowFriendsDialog(BaklavaData.BaklavaMessageType.LifeRequested, false);
		}
		else if(AuthenticationManager.shared.IsFacebookLoginPossible()) // If it isn't, don't make messages. Devices without facebook installed, etc
		{
			waitingForFacebookAuthToShowFriends = true;
			AuthenticationManager.shared.UserPressedFacebookLogInButton();
		}
		else // Can only get here if the device has been reset and the user doesn't have the FacebookApp on his phone. Super edge case, but it could happen
		{
			// Can't login to facebook, currently
			controller.ShowWarningPopup(null, "Can't login to Facebook", "Please try again later");		
		}
	}
	
	/// <summary>
	/// The waiting flag is cleared before acting, so one login attempt opens at most one friends
	/// dialog or warning.
	/// </summary>
	void OnFacebookAuthChange(bool loggedIn)
	{
		if(waitingForFacebookAuthToShowFriends)
		{
			waitingForFacebookAuthToShowFriends = false;
			if(AuthenticationManager.shared.IsFacebookLoggedIn())
			{
				controller.ShowFriendsDialog(BaklavaData.BaklavaMessageType.LifeRequested, false);
			}
			else
			{
				// Can't login to facebook, currently
				controller.ShowWarningPopup(null, "Can't login to Facebook", "Please try again later");		
			}
		}
	}

	void PurchaseButtonPressed()
	{
		UserData userData = UserData.current;
		// Same flow as the extra-moves offer: Now waits for the callbacks, Impossible warns, and
		// other possibilities show the needed purchase.
		BaklavaTransactions.TransactionPossibility tp = userData.RefillLivesWithHardCoin(9, RefillPurchaseSuccess, RefillPurchaseFail);
		if(tp == BaklavaTransactions.TransactionPossibility.Now)
		{
			// Good to go
		}
		else if(tp == BaklavaTransactions.TransactionPossibility.Impossible)
		{
			PurchaseCantBeTried();
		}
		else
		{
			controller.ShowNeededPurchasePopup(tp);
		}
	}
	
	/// <summary>
	/// A finished refill ends the wait and closes the popup.
	/// </summary>
	void RefillPurchaseSuccess(GameSparks.Api.Responses.LogEventResponse response)
	{
		UIController.shared.EndWait();
		controller.DismissBaklavaPopup(this);
	}

	void PurchaseCantBeTried()
	{
		controller.ShowWarningPopup(null, "", ""); // For now, only call this if there is a problem we haven't anticipated
	}
	
	/// <summary>
	/// On failure the popup stays open after the warning.
	/// </summary>
	void RefillPurchaseFail(GameSparks.Api.Responses.LogEventResponse response)
	{
		controller.ShowWarningPopup(null, "", ""); // For now, only call this if there is a problem we haven't anticipated
		UIController.shared.EndWait();
	}
}
/// <summary>
/// Shows a news item with its own text, title, button label, font size and alignment.
/// </summary>
public class NewsPopup : BaklavaPopup
{
	public UnityEngine.UI.Text textArea;
	public Canvas canvas;
	public BLocalizeTMPro buttonLabel;
	public BLocalizeTMPro titleLabel;

	void Awake()
	{
		base.Awake();
		// The canvas renders through the UI camera so its text lines up with the sprite-based
		// popups.
		canvas.worldCamera = UIController.shared.UICamera();
	}
	
	public void InitWithNews(UIController aController, HandShakeManager.NewsItem news)
	{
		base.Init(aController);
		// Carriage returns become line feeds. Alignment changes only for left-aligned items;
		// others keep the alignment set on the text area.
		textArea.text = news.text.Replace("\r", "\n");
		if(news.leftAligned)
		{
			textArea.alignment = TextAnchor.UpperLeft;
		}
		buttonLabel.UpdateWithStringOverride(news.buttonText);
		titleLabel.UpdateWithStringOverride(news.title);
		textArea.fontSize = news.fontSize;
	}
	
	void AgreeButtonPressed()
	{
		UIController.shared.DismissBaklavaPopup(this);
	}

	protected override void ConfigureCommon()
	{
		base.ConfigureCommon();
		common.DisplayTitle(false);
		common.DisplayCloseButton(false);
		common.DisplayFacebook(false);		
		common.DisplayStars(false);
	}
}
/// <summary>
/// In-game pause menu with sound and music toggles; continue resumes, restart replays and give up
/// returns to level select.
/// </summary>
public class PausePopup : SmallBaklavaPopup
{
	public SpriteRenderer soundBgRenderer;
	public SpriteRenderer musicBgRenderer;
	public SpriteRenderer soundImageRenderer;
	public SpriteRenderer musicImageRenderer;
	public Sprite bgOnSprite;
	public Sprite bgOffSprite;
	public Sprite soundOnSprite;
	public Sprite soundOffSprite;
	public Sprite musicOnSprite;
	public Sprite musicOffSprite;

	private bool replayLevelOnExit;
	private bool goToMainMenuOnExit;

	void Awake()
	{
		base.Awake();
		_wantsDashboard = false;
	}

	// Use this for initialization
	void Start ()
	{
		UpdateButtonSprites();
	}

	/// <summary>
	/// Each toggle shows an on or off background and icon that match the audio manager's current
	/// flags.
	/// </summary>
	void UpdateButtonSprites()
	{
		AudioManager audio = controller.audioManager;
		if(audio.soundOn)
		{
			soundBgRenderer.sprite = bgOnSprite;
			soundImageRenderer.sprite = soundOnSprite;
		}
		else
		{
			soundBgRenderer.sprite = bgOffSprite;
			soundImageRenderer.sprite = soundOffSprite;
		}
		
		if(audio.musicOn)
		{
			musicBgRenderer.sprite = bgOnSprite;
			musicImageRenderer.sprite = musicOnSprite;
		}
		else
		{
			musicBgRenderer.sprite = bgOffSprite;
			musicImageRenderer.sprite = musicOffSprite;
		}
	}

	/// <summary>
	/// Flips the flag on the audio manager, then redraws both toggles from its state.
	/// </summary>
	void SoundButtonPressed()
	{
		controller.audioManager.soundOn = !controller.audioManager.soundOn;
		UpdateButtonSprites();
	}

	void MusicButtonPressed()
	{
		controller.audioManager.musicOn = !controller.audioManager.musicOn;
		UpdateButtonSprites();
	}

	/// <summary>
	/// Leaves both flags false, so the exit handler resumes the game.
	/// </summary>
	void ContinueButtonPressed()
	{
		controller.DismissBaklavaPopup(this);
	}

	/// <summary>
	/// The loss is logged as "GiveUp" after the dismiss call.
	/// </summary>
	void GiveUpButtonPressed()
	{
		goToMainMenuOnExit = true;
		controller.DismissBaklavaPopup(this);
		LanbeVanAdManager.LogCurrentLevelLost("GiveUp", null);
	}

	/// <summary>
	/// Logs the loss as "Restart" and gives the restart ad check a chance before the replay starts
	/// on exit.
	/// </summary>
	void RestartButtonPressed()
	{
		replayLevelOnExit = true;
		controller.DismissBaklavaPopup(this);
		LanbeVanAdManager.LogCurrentLevelLost("Restart", null);
		HandShakeManager.shared.ShouldShowPauseMenuRestartAd();
	}

	/// <summary>
	/// Replay wins over return to level select; with neither flag set the game resumes.
	/// </summary>
	protected override void OnDidExitScreenPermanent()
	{
		if(replayLevelOnExit)
		{
			controller.ReplayCurrentLevel(levelData, true);
		}
		else if(goToMainMenuOnExit)
		{
			controller.SwitchToLevelSelectScene();
		}
		else
		{
			GameController.shared.ResumeGame();
		}
		base.OnDidExitScreenPermanent();
	}
}
