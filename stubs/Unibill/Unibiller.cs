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
	public PurchasableItem(string id, string name, string description, decimal price, string currency)
	{
		Id = id; this.name = name; this.description = description;
		priceInLocalCurrency = price; isoCurrencySymbol = currency;
	}

	public string Id { get; private set; }
	public string name { get; private set; }
	public string description { get; private set; }
	public decimal priceInLocalCurrency { get; private set; }
	public string isoCurrencySymbol { get; private set; }
	public string localizedTitle { get { return name; } }
	public string localizedDescription { get { return description; } }
	public string localizedPriceString
	{
		get
		{
			string amount = priceInLocalCurrency.ToString("0.00", CultureInfo.InvariantCulture);
			switch (isoCurrencySymbol)
			{
				case "USD": return "$" + amount;
				case "EUR": return "€" + amount;
				case "GBP": return "£" + amount;
				default: return amount + " " + isoCurrencySymbol;
			}
		}
	}
	public override string ToString() { return Id; }
}

public class PurchaseEvent
{
	public PurchaseEvent(PurchasableItem purchasedItem, string receipt) { PurchasedItem = purchasedItem; Receipt = receipt; }
	public PurchasableItem PurchasedItem { get; private set; }
	public string Receipt { get; private set; }
}

public static class Unibiller
{
	static List<PurchasableItem> items = new List<PurchasableItem>();
	static Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();
	static int paidPurchasesAllowed;
	static int transactionCount;
	static UnibillRunner runner;

	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseDeferred;

	// Where the catalogue is read from.
	public static string InventoryPath = Path.Combine(AppContext.BaseDirectory, "Resources", "unibillInventory.json");

	public static bool Initialised { get; private set; }
	public static PurchasableItem[] AllPurchasableItems { get { return items.ToArray(); } }

	public static void Initialise()
	{
		Debug.Log("Unibill: Initialise");
		Later(() => {
			UnibillState state;
			try
			{
				items = ReadInventory(File.ReadAllText(InventoryPath));
				Initialised = true;
				state = UnibillState.SUCCESS;
			}
			catch (Exception e)
			{
				Debug.LogError("Unibill: can't read the catalogue " + InventoryPath + ": " + e.Message);
				state = UnibillState.CRITICAL_ERROR;
			}
			Debug.Log("Unibill: biller ready " + state + ", " + items.Count + " items");
			if (onBillerReady != null) onBillerReady(state);
		});
	}

	public static PurchasableItem GetPurchasableItemById(string id)
	{
		foreach (PurchasableItem item in items) if (item.Id == id) return item;
		return null;
	}

	public static void initiatePurchase(string purchasableId, string developerPayload = "")
	{
		PurchasableItem item = GetPurchasableItemById(purchasableId);
		if (item == null)
		{
			Debug.LogError("Unibill: unknown product " + purchasableId + (Initialised ? "" : " (not initialised)"));
			return;
		}
		initiatePurchase(item, developerPayload);
	}

	public static void initiatePurchase(PurchasableItem purchasable, string developerPayload = "")
	{
		bool paid = paidPurchasesAllowed > 0;
		if (paid) paidPurchasesAllowed--;
		Debug.Log("Unibill: purchase " + purchasable.Id + " " + purchasable.localizedPriceString);
		Later(() => {
			if (!paid)
			{
				Debug.Log("Unibill: purchase " + purchasable.Id + " -> failed (not paid)");
				if (onPurchaseFailed != null) onPurchaseFailed(purchasable);
				return;
			}
			transactionCount++;
			int count;
			purchaseCounts.TryGetValue(purchasable.Id, out count);
			purchaseCounts[purchasable.Id] = count + 1;
			string receipt = "{\"store\":\"StandIn\",\"productId\":\"" + purchasable.Id + "\",\"transactionId\":\"T" + transactionCount.ToString("D6") + "\"}";
			Debug.Log("Unibill: purchase " + purchasable.Id + " -> paid, receipt " + receipt);
			if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent(purchasable, receipt));
		});
	}

	public static int GetPurchaseCount(PurchasableItem item) { return item == null ? 0 : GetPurchaseCount(item.Id); }
	public static int GetPurchaseCount(string id)
	{
		int count;
		return id != null && purchaseCounts.TryGetValue(id, out count) ? count : 0;
	}

	public static void restoreTransactions()
	{
		Debug.Log("Unibill: restore transactions");
		Later(() => { if (onTransactionsRestored != null) onTransactionsRestored(true); });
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
		if (runner != null) UnityEngine.Object.Destroy(runner.gameObject);
		runner = null;
	}

	// {"items":[{"id":..., "name":..., "description":..., "price":0.99, "currency":"USD"}, ...]}
	static List<PurchasableItem> ReadInventory(string json)
	{
		List<PurchasableItem> result = new List<PurchasableItem>();
		using (JsonDocument doc = JsonDocument.Parse(json))
		{
			foreach (JsonElement e in doc.RootElement.GetProperty("items").EnumerateArray())
			{
				result.Add(new PurchasableItem(
					e.GetProperty("id").GetString(),
					e.GetProperty("name").GetString(),
					e.TryGetProperty("description", out JsonElement d) ? d.GetString() : "",
					e.GetProperty("price").GetDecimal(),
					e.TryGetProperty("currency", out JsonElement c) ? c.GetString() : "USD"));
			}
		}
		return result;
	}

	static void Later(Action action)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("UnibillRunner");
			go.hideFlags = HideFlags.HideInHierarchy;
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<UnibillRunner>();
		}
		runner.Later(action);
	}
}

// Hidden object that delivers Unibill's answers one frame after the call.
internal class UnibillRunner : MonoBehaviour
{
	readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

	internal void Later(Action action) { queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action)); }

	void Update()
	{
		List<KeyValuePair<int, Action>> due = queue.FindAll(kv => kv.Key < Time.frameCount);
		queue.RemoveAll(kv => kv.Key < Time.frameCount);
		foreach (KeyValuePair<int, Action> kv in due)
		{
			try { kv.Value(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}
}
