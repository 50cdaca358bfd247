/*
 * Boss intro popup that shows the boss, its description and its item icons, and sells an optional
 * boost before the level starts. LoadLevelData splits the level's item list into a left and a
 * right group and builds one or two icons for each. The buttons record the chosen boost on
 * levelData, set startLevelOnExit and dismiss the popup. The level then continues only after the
 * exit animation finishes, through OnDidExitScreenPermanent.
 */
using UnityEngine;
using Baklava;
using System.Collections.Generic;
using I2.Loc;

public class BossStartPopup : BaklavaPopup {
	
	public Sprite police;
	public Sprite kid;
	public Sprite sleepy;
	public Sprite queen;
	
	public SpriteRenderer bossSprite;
	public BLocalizeTMPro levelDescriptionLabel;
	
	public GameObject goodItemPlaceholder;
	public GameObject badItemPlaceholder;

	public Sprite[] bossItemIcons;
	public Sprite goodMark;
	public Sprite badMark;
	
	public GameObject bossItemIcon;
	
	/// <summary>
	/// Set only by the three start buttons. A dismissal by any other route does not start the
	/// level.
	/// </summary>
	bool startLevelOnExit = false;
	
	void Awake() {
		// Runs the base dashboard-offset calculation before the dashboard flag is set.
		base.Awake();
		
		_wantsDashboard = true;
	}
	
	public void LoadLevelData(LevelData aLevelData)
	{
		base.LoadLevelData(aLevelData);

		BossType bossType = levelData.tugGoal.bossType;

		// Boss types not listed keep the sprite set in the prefab.
		switch(bossType) {
		case BossType.Kid:
			bossSprite.sprite = kid;
			break;

		case BossType.Police:
			bossSprite.sprite = police;
			break;

		case BossType.Sleepy:
			bossSprite.sprite = sleepy;
			break;

		case BossType.Queen:
			bossSprite.sprite = queen;
			break;
		}
		
		levelDescriptionLabel.UpdateStringKey(TextResources.BossLevelDescriptionTerm(bossType));
		
		List<int> goods = levelData.tugGoal.goodItems;
		int numGoods = goods.Count;

		List<int> goodSpriteIndices = null;
		List<int> badSpriteIndices = null;
		
		// Splits the items by count. With 1 item it goes left. With 2, 1 goes left and 1 right.
		// With 3, the first 2 go left and the third right. With 4, the split is 2 and 2. Any other
		// count places no icons.
		if(numGoods == 1)
		{
			goodSpriteIndices = goods;
		}
		else if(numGoods == 2)
		{
			goodSpriteIndices = goods.GetRange(0, 1);
			badSpriteIndices = goods.GetRange(1, 1);
		}
		else if(numGoods == 3)
		{
			goodSpriteIndices = goods.GetRange(0, 2);
			badSpriteIndices = goods.GetRange(2, 1);
		}
		else if(numGoods == 4)
		{
			goodSpriteIndices = goods.GetRange(0, 2);
			badSpriteIndices = goods.GetRange(2, 2);
		}
		
		if(goodSpriteIndices != null)
		{
			CreateAndPlaceItems(goodSpriteIndices, goodMark, goodItemPlaceholder, "Left");
		}
		if(badSpriteIndices != null)
		{
			CreateAndPlaceItems(badSpriteIndices, goodMark, badItemPlaceholder, "Right");
		}
	}
	
	/// <summary>
	/// Builds at most two icons; indices after the second are ignored. Each index selects a sprite
	/// from bossItemIcons. All icons in one call share the given object name.
	/// </summary>
	void CreateAndPlaceItems(List<int> spriteIndices, Sprite markSprite, GameObject placeholder, string name)
	{
		GameObject item1 = null;
		GameObject item2 = null;
		
		SpriteRenderer renderer1 = null;
		SpriteRenderer renderer2 = null;
		
		int count = spriteIndices.Count;

		if(count >= 1)
		{
			item1 = (GameObject)Instantiate(bossItemIcon);
			item1.name = name;
			
			renderer1 = item1.GetComponent<SpriteRenderer>();
			
			BossStartItem startItem1 = item1.GetComponent<BossStartItem>();
			startItem1.SetSpriteAndMark(bossItemIcons[spriteIndices[0]], markSprite);
		}
		if(count >= 2)
		{
			item2 = (GameObject)Instantiate(bossItemIcon);
			item2.name = name;
			
			renderer2 = item2.GetComponent<SpriteRenderer>();

			BossStartItem startItem2 = item2.GetComponent<BossStartItem>();
			startItem2.SetSpriteAndMark(bossItemIcons[spriteIndices[1]], markSprite);
		}
		
		PlaceItems(item1, item2, placeholder);
		
		if(item1 != null)
		{
			// After placement each icon is raised by half its sprite height. An icon 80 units tall
			// moves up 40, so it sits on the placeholder instead of being centred on it.
			item1.transform.localPosition = item1.transform.localPosition + new Vector3(0, renderer1.bounds.size.y / 2, 0);
		}
		if(item2 != null)
		{
			item2.transform.localPosition = item2.transform.localPosition + new Vector3(0, renderer2.bounds.size.y / 2, 0);
		}
	}
	
	/// <summary>
	/// A single icon takes the placeholder's position. A pair is offset 20 units left and right and
	/// 0.2 apart in z so they do not overlap at the same depth.
	/// </summary>
	void PlaceItems(GameObject item1, GameObject item2, GameObject placeholder)
	{
		if(item2 == null)
		{
			Functions.EqualizeToPlaceholder(item1.transform, placeholder.transform);
		}
		else
		{
			const float itemSpacing = 20;
			const float layerSpacing = 0.2f;
			
			Functions.EqualizeToPlaceholder(item1.transform, placeholder.transform, new Vector3(-itemSpacing, 0, -layerSpacing));
			Functions.EqualizeToPlaceholder(item2.transform, placeholder.transform, new Vector3(itemSpacing, 0, layerSpacing));
		}
	}
	
	protected override void ConfigureCommon()
	{
		common.DisplayStars(false);
		common.DisplayFacebook(false);
		common.DisplayCloseButton(false);
	}
	
	public void NoBonusButtonPressed()
	{
		levelData.bossBoost = 0;
		startLevelOnExit = true;
		controller.DismissBaklavaPopup(this);
	}
	
	public void BonusButton1Pressed()
	{
		// Costs 350 soft coins for boost level 1, and the 1-based level number is passed with it.
		// If the purchase is refused, the reason is shown through ShowNeededPurchasePopup and the
		// popup stays open.
		var possibility = UserData.current.BuyBossBoostWithSoftCoin(350, 1, levelData.levelIndex + 1);
		if(possibility == BaklavaTransactions.TransactionPossibility.NoProblem)
		{
			levelData.bossBoost = 1;
			startLevelOnExit = true;
			controller.DismissBaklavaPopup(this);
			BaklavaAchievementManager.shared.BossBoostPurchased(1, levelData);
		}
		else
		{
			controller.ShowNeededPurchasePopup(possibility);
		}
	}
	
	public void BonusButton2Pressed()
	{
		// The same flow as the first bonus button, at 750 coins for boost level 2.
		var possibility = UserData.current.BuyBossBoostWithSoftCoin(750, 2, levelData.levelIndex + 1);
		if(possibility == BaklavaTransactions.TransactionPossibility.NoProblem)
		{
			levelData.bossBoost = 2;
			startLevelOnExit = true;
			controller.DismissBaklavaPopup(this);
			BaklavaAchievementManager.shared.BossBoostPurchased(2, levelData);
		}
		else
		{
			controller.ShowNeededPurchasePopup(possibility);
		}
	}
	
	protected override void OnDidExitScreenPermanent()
	{
		if(startLevelOnExit)
		{
			// Runs before the base hook, and so before onDidExitAction and Destroy.
			controller.ContinueFromBossPopup(levelData);
		}
		base.OnDidExitScreenPermanent();
	}
}
