// Stand-in for the Unibill in-app purchase plugin (Unibiller, PurchasableItem, PurchaseEvent,
// global namespace): reads the catalogue Resources/unibillInventory.json from the output folder;
// Initialise makes the biller ready on the next frame; a purchase answers unpaid (onPurchaseFailed)
// on the next frame, unless a test called PayNextPurchaseForTest first.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
	public string Id { get; internal set; }
	public string name { get; internal set; }
	public string description { get; internal set; }
	public decimal priceInLocalCurrency { get; internal set; }
	public string isoCurrencySymbol { get; internal set; }
	public string localizedPriceString
	{
		get
		{
			string amount = priceInLocalCurrency.ToString("0.00", CultureInfo.InvariantCulture);
			// Only USD and EUR get a symbol, and the amount is always shown with two decimals in
			// invariant culture. Unibill takes this string from the store's own localized price
			// instead.
			return isoCurrencySymbol == "USD" ? "$" + amount : isoCurrencySymbol == "EUR" ? "€" + amount : amount + " " + isoCurrencySymbol;
		}
	}
	public override string ToString() { return Id; }
}

public class PurchaseEvent
{
	public PurchasableItem PurchasedItem { get; internal set; }
	public string Receipt { get; internal set; }
}

public static class Unibiller
{
	static List<PurchasableItem> items = new List<PurchasableItem>();
	static Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();
	static int paidPurchasesAllowed;
	static int transactionCount;
	static Runner runner;

	public static event Action<UnibillState> onBillerReady;
	/// <summary>
	/// This stub never raises this event, onPurchaseCancelled or onPurchaseDeferred, unlike
	/// Unibill.
	/// </summary>
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseDeferred;

	public static bool Initialised { get; private set; }

	public static void Initialise()
	{
		Debug.Log("Unibill: Initialise");
		Runner.Later(ref runner, "UnibillRunner", () => {
			// {"items":[{"id":..., "name":..., "description":..., "price":0.99, "currency":"USD"}, ...]}
			items = new List<PurchasableItem>();
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "unibillInventory.json"))))
				foreach (JsonElement e in doc.RootElement.GetProperty("items").EnumerateArray())
					items.Add(new PurchasableItem {
						Id = e.GetProperty("id").GetString(), name = e.GetProperty("name").GetString(), description = e.GetProperty("description").GetString(),
						priceInLocalCurrency = e.GetProperty("price").GetDecimal(), isoCurrencySymbol = e.GetProperty("currency").GetString() });
			Initialised = true;
			Debug.Log("Unibill: biller ready, " + items.Count + " items");
			// The stub always reports SUCCESS, while Unibill can also report SUCCESS_WITH_ERRORS
			// or CRITICAL_ERROR.
			if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
		});
	}

	public static PurchasableItem GetPurchasableItemById(string id) { return items.Find(item => item.Id == id); }

	public static void initiatePurchase(string purchasableId, string developerPayload = "")
	{
		PurchasableItem item = GetPurchasableItemById(purchasableId);
		if (item == null)
		{
			Debug.LogError("Unibill: unknown product " + purchasableId);
			return;
		}
		bool paid = paidPurchasesAllowed > 0;
		if (paid) paidPurchasesAllowed--;
		Debug.Log("Unibill: purchase " + item.Id + " " + item.localizedPriceString);
		Runner.Later(ref runner, "UnibillRunner", () => {
			if (!paid)
			{
				Debug.Log("Unibill: purchase " + item.Id + " -> failed (not paid)");
				if (onPurchaseFailed != null) onPurchaseFailed(item);
				return;
			}
			purchaseCounts[item.Id] = GetPurchaseCount(item) + 1;
			// The receipt is made-up JSON with a six-digit counter, so the first paid purchase
			// gets transactionId T000001, not a store's receipt.
			string receipt = "{\"store\":\"StandIn\",\"productId\":\"" + item.Id + "\",\"transactionId\":\"T" + (++transactionCount).ToString("D6") + "\"}";
			Debug.Log("Unibill: purchase " + item.Id + " -> paid, receipt " + receipt);
			if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent { PurchasedItem = item, Receipt = receipt });
		});
	}

	public static int GetPurchaseCount(PurchasableItem item)
	{
		int count;
		return purchaseCounts.TryGetValue(item.Id, out count) ? count : 0;
	}

	// Only for tests: the next purchase is answered paid. The game and the host never call this.
	public static void PayNextPurchaseForTest() { paidPurchasesAllowed++; }

	// For tests: not initialised, no catalogue, no purchases, no listeners.
	public static void Reset()
	{
		items = new List<PurchasableItem>();
		purchaseCounts.Clear();
		paidPurchasesAllowed = 0;
		transactionCount = 0;
		Initialised = false;
		onBillerReady = null; onTransactionsRestored = null; onPurchaseCancelled = null;
		onPurchaseFailed = null; onPurchaseCompleteEvent = null; onPurchaseDeferred = null;
		Runner.Drop(ref runner);
	}
}
