/*
 * Hard-coin store popup with four fixed store items. Init fills their amounts and product ids,
 * wires their purchase buttons to MakeIAP and refreshes prices. Later price changes refresh the
 * labels again. A completed hard-coin purchase dismisses the popup, and the subscriptions are
 * removed when it is destroyed.
 */
using UnityEngine;
using Baklava;

public class HardCoinPopup : BaklavaPopup
{
	public StoreItem[] storeItems;
	
	void Awake()
	{
		base.Awake();
		
		_wantsDashboard = true;
	}
	
	/// <summary>
	/// storeItems needs at least four entries. Items past the fourth only get price updates.
	/// </summary>
	public override void Init(UIController aController)
	{
		base.Init(aController);
		
		storeItems[0].amountLabel.text = "10";
		storeItems[1].amountLabel.text = "55";
		storeItems[2].amountLabel.text = "115";
		storeItems[3].amountLabel.text = "600";

		storeItems[0].unibillId = "com.duellogames.baklava.xmcoin";
		storeItems[1].unibillId = "com.duellogames.baklava.mcoin";
		storeItems[2].unibillId = "com.duellogames.baklava.lcoin";
		storeItems[3].unibillId = "com.duellogames.baklava.xlcoin";
		
		for(int i = 0 ; i < 4; i++)
		{
			storeItems[i].OnPurchaseButtonPressed += OnPurchaseButtonPressed;
		}
		
		// Refreshes once right away, because a price change may already have happened before the
		// subscription below.
		OnPriceChange();

		EventManager.OnPriceChange += OnPriceChange;
		EventManager.OnHardCoinPurchased += OnHardCoinPurchased;
	}
	
	void OnPriceChange()
	{
		// The flag passed to the labels is true while the store library is not yet initialised.
		bool tryToDisableSpinner = Unibiller.Initialised;
		UpdatePriceLabels(!tryToDisableSpinner);
	}

	public void UpdatePriceLabels(bool disable)
	{
		for(int i = 0 ; i < storeItems.Length; i++)
		{
			storeItems[i].UpdatePriceFromUnibill(disable);
		}
	}

	protected override void UnsubscribeSubclass()
	{
		EventManager.OnPriceChange -= OnPriceChange;
		EventManager.OnHardCoinPurchased -= OnHardCoinPurchased;
	}

	void OnPurchaseButtonPressed(int storeItemIndex)
	{	
		UserData.current.MakeIAP(storeItems[storeItemIndex].unibillId);
	}
	
	void OnHardCoinPurchased()
	{
		controller.DismissBaklavaPopup(this);
	}
	
	protected override void ConfigureCommon()
	{
		common.DisplayStars(false);
		common.DisplayFacebook(false);
		common.SetTitleTerm("COMMON/STORE");
	}
}
