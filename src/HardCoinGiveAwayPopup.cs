/*
 * Popup that announces a special gift of hard coins and claims it when the collect button is
 * pressed. The exit action passed in runs after the popup leaves the screen permanently.
 */
using UnityEngine;
using System;
using Baklava;

public class HardCoinGiveAwayPopup : SmallBaklavaPopup
{
	public BLocalizeTMPro titleLocalizer;
	public BLocalizeTMPro descriptionLocalizer;
	
	BaklavaData.SpecialGift gift = null;
	
	public void ConfigureForSpecialGift(BaklavaData.SpecialGift specialGift, Action exitAction)
	{	
		gift = specialGift;
		onDidExitAction = exitAction;
		
		string title = I2.Loc.LocalizationManager.GetTermTranslation("SPECIALGIFT/SPECIAL_GIFT");
		string description = I2.Loc.LocalizationManager.GetTermTranslation("SPECIALGIFT/FREE_COINS");
		
		// A non-null title or description in the gift replaces the translated default.
		if(specialGift.title != null)
		{
			title = specialGift.title;
		}
		if(specialGift.description != null)
		{
			description = specialGift.description;
		}
		
		// Any "{x}" placeholder is filled with the gift amount. For example, "Get {x} coins" with
		// hGain 50 becomes "Get 50 coins".
		description = description.Replace("{x}", specialGift.hGain.ToString());
		
		titleLocalizer.UpdateStringKey(title);
		descriptionLocalizer.UpdateStringKey(description);
	}
	
	void CollectButtonPressed()
	{
		// Dismisses first and claims second, so the gift is claimed while the exit animation runs.
		controller.DismissBaklavaPopup(this);
		UserData.current.ClaimGift(gift);
	}
	
	protected override void ConfigureCommon()
	{
		common.DisplayTitle(false);
		common.DisplayCloseButton(false);
		
		base.ConfigureCommon();
	}
}
