using Baklava;
using TMPro;

/// <summary>
/// Offers starter pack 1 or 2 for real money. A completed purchase credits its coins and closes the
/// popup, as the coin store does.
/// </summary>
public class StarterPackPopup : SmallBaklavaPopup
{
	public TextMeshPro priceLabel;

	int packNumber = 1;

	public void ConfigureForPack(int aPackNumber)
	{
		packNumber = aPackNumber;
		common.SetTitleTerm("STARTERPACK/TITLE");

		// The price is known only once billing is ready.
		PurchasableItem item = Unibiller.GetPurchasableItemById(IAPS.StarterPackId(packNumber));
		priceLabel.text = (item != null) ? item.localizedPriceString : "";

		EventManager.OnHardCoinPurchased += OnHardCoinPurchased;
	}

	protected override void UnsubscribeSubclass()
	{
		EventManager.OnHardCoinPurchased -= OnHardCoinPurchased;
	}

	void BuyButtonPressed()
	{
		UserData.current.MakeIAP(IAPS.StarterPackId(packNumber));
	}

	void OnHardCoinPurchased()
	{
		controller.DismissBaklavaPopup(this);
	}
}
