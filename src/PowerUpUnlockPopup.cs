using UnityEngine;
using Baklava;

/// <summary>
/// Tells the player that a power-up has just been unlocked, at the start of the level that
/// unlocks it.
/// </summary>
public class PowerUpUnlockPopup : SmallBaklavaPopup
{
	public SpriteRenderer powerUpSpriteRenderer;
	public BLocalizeTMPro nameLocalizer;

	public void ConfigureForPowerUpType(PowerUpType puType)
	{
		powerUpSpriteRenderer.sprite = controller.resources.PowerUpIconForType(puType);
		nameLocalizer.UpdateStringKey(TextResources.PluralPowerUpNameTerm(puType));
		common.SetTitleTerm("POWERUP/UNLOCKED");
	}

	void OKButtonPressed()
	{
		controller.DismissBaklavaPopup(this);
	}

	protected override void ConfigureCommon()
	{
		common.DisplayCloseButton(false);

		base.ConfigureCommon();
	}
}
