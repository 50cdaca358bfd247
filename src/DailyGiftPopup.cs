/*
 * Daily gift popup that maps a numeric bonus code to a power-up and shows its icon and a
 * highlighted description. Collecting the gift dismisses the popup, claims the daily bonus and
 * reports the collection for achievements.
 */
using UnityEngine;
using Baklava;

public class DailyGiftPopup : SmallBaklavaPopup
{
	public SpriteRenderer powerUpSpriteRenderer;
	public BLocalizeTMPro descriptionLocalizer;

	PowerUpType puType = PowerUpType.None;
	
	/// <summary>
	/// Uses the same code-to-type mapping as ConfigureForBonusCode, so the two must change
	/// together. Codes outside 1 to 5 give None.
	/// </summary>
	public static PowerUpType PowerUpTypeForBonusCode(int bonusCode)
	{
		if(bonusCode == 1) return PowerUpType.Glove;
		if(bonusCode == 2) return PowerUpType.Sponge;
		if(bonusCode == 3) return PowerUpType.Spatula;
		if(bonusCode == 4) return PowerUpType.Knife;
		if(bonusCode == 5) return PowerUpType.Mixer;
		
		return PowerUpType.None;
	}
	
	public void ConfigureForBonusCode(int bonusCode)
	{
		if(bonusCode == 1)
		{
			ConfigureForPowerUpType(PowerUpType.Glove);
		}
		else if(bonusCode == 2)
		{
			ConfigureForPowerUpType(PowerUpType.Sponge);
		}
		else if(bonusCode == 3)
		{
			ConfigureForPowerUpType(PowerUpType.Spatula);
		}
		else if(bonusCode == 4)
		{
			ConfigureForPowerUpType(PowerUpType.Knife);
		}
		else if(bonusCode == 5)
		{
			ConfigureForPowerUpType(PowerUpType.Mixer);
		}
		
		// An unknown code leaves puType at None, so the description is not replaced.
		if(puType != PowerUpType.None)
		{
			var freePowerUps = I2.Loc.LocalizationManager.GetTermTranslation(TextResources.FreePowerupsTerm(puType));
			var enjoy = I2.Loc.LocalizationManager.GetTermTranslation("DAILYGIFT/ENJOY");
			// The translated power-up text is turned yellow and set on its own line above the
			// second translated line.
			descriptionLocalizer.UpdateWithStringOverride(Functions.MakeYellow(freePowerUps) + "\n" + enjoy);
		}
	}
	
	void ConfigureForPowerUpType(PowerUpType aPuType)
	{
		puType = aPuType;
		powerUpSpriteRenderer.sprite = controller.resources.PowerUpIconForType(puType);
	}
	
	void CollectButtonPressed()
	{
		controller.DismissBaklavaPopup(this);
		UserData.current.ClaimDailyBonus();

        BaklavaAchievementManager.shared.DailyGiftCollected();
	}

	/// <summary>
	/// Hides the title and close button, then lets the base class apply its own settings.
	/// </summary>
	protected override void ConfigureCommon()
	{
		common.DisplayTitle(false);
		common.DisplayCloseButton(false);
		
		base.ConfigureCommon();
	}
}
