using UnityEngine;
using Baklava;
using TMPro;

public class PowerUpPurchasePopup : SmallBaklavaPopup
{
	public SpriteRenderer powerUpSpriteRenderer;
	public BLocalizeTMPro nameLocalizer;
	public BLocalizeTMPro descriptionLocalizer;
	public TextMeshPro priceLabel;

	PowerUpType puType = PowerUpType.None;

	private int hCost = 9;

	public void ConfigureForPowerUpType(PowerUpType aPuType)
	{
		puType = aPuType;
		powerUpSpriteRenderer.sprite = controller.resources.PowerUpIconForType(puType);
		nameLocalizer.UpdateStringKey(TextResources.PluralPowerUpNameTerm(puType));
		descriptionLocalizer.UpdateStringKey(TextResources.PowerUpPurchaseDescriptionTerm(puType));
		priceLabel.text = hCost.ToString();
	}

	void BuyButtonPressed()
	{
		// As with the other hard-coin spends, the result comes back through the two callbacks.
		BaklavaTransactions.TransactionPossibility possibility = UserData.current.BuyPowerUpWithHardCoin(puType, hCost, PurchaseSuccess, PurchaseFail);
		if(possibility == BaklavaTransactions.TransactionPossibility.Now)
		{
			// Good to go
		}
		else if(possibility == BaklavaTransactions.TransactionPossibility.Impossible)
		{
			controller.ShowWarningPopup(null, "", "");
		}
		else
		{
			controller.ShowNeededPurchasePopup(possibility);
		}
	}

	/// <summary>
	/// UserData has raised OnUserDataUpdated by now, so the level-start popup below shows the new
	/// count.
	/// </summary>
	void PurchaseSuccess(GameSparks.Api.Responses.LogEventResponse response)
	{
		UIController.shared.EndWait();
		controller.DismissBaklavaPopup(this);
	}

	void PurchaseFail(GameSparks.Api.Responses.LogEventResponse response)
	{
		controller.ShowWarningPopup(null, "", "");
		UIController.shared.EndWait();
	}

	protected override void ConfigureCommon()
	{
		common.DisplayTitle(false);

		base.ConfigureCommon();
	}
}
