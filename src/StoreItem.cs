using System;
using UnityEngine;
using TMPro;

/// <summary>
/// One coin pack of the store: amount, price from Unibill (a spinner until the price is known), and
/// its purchase button, which tells the store the item's index.
/// </summary>
public class StoreItem : MonoBehaviour
{
	public TextMeshPro amountLabel;
	public TextMeshPro priceLabel;
	public GameObject spinner;

	public string unibillId;

	public event Action<int> OnPurchaseButtonPressed;

	/// <summary>
	/// The item's place in the store's list.
	/// </summary>
	public int index
	{
		get { return Array.IndexOf(GetComponentInParent<HardCoinPopup>().storeItems, this); }
	}

	public void UpdatePriceFromUnibill(bool disable)
	{
		PurchasableItem item = Unibiller.Initialised ? Unibiller.GetPurchasableItemById(unibillId) : null;
		bool waiting = disable || item == null;

		spinner.SetActive(waiting);
		priceLabel.gameObject.SetActive(!waiting);
		if(!waiting)
		{
			priceLabel.text = item.localizedPriceString;
		}
	}

	void PurchaseButtonPressed()
	{
		if(OnPurchaseButtonPressed != null)
		{
			OnPurchaseButtonPressed(index);
		}
	}
}
