namespace Baklava
{
	/// <summary>
	/// The in-app products (ids as in Resources/unibillInventory.json) and what each one gives.
	/// The coin ids and amounts are the ones the store popup shows (HardCoinPopup).
	/// </summary>
	public static class IAPS
	{
		static readonly string[] coinIds = new string[] {
			"com.duellogames.baklava.xmcoin",
			"com.duellogames.baklava.mcoin",
			"com.duellogames.baklava.lcoin",
			"com.duellogames.baklava.xlcoin"
		};
		static readonly int[] coinAmounts = new int[] {10, 55, 115, 600};

		static readonly string[] starterPackIds = new string[] {
			"com.lanbevan.baklava.starterpack1",
			"com.lanbevan.baklava.starterpack2"
		};
		// Each starter pack gives hard coins and this many of every power-up.
		static readonly int[] starterPackCoins = new int[] {20, 60};
		static readonly int[] starterPackPowerUps = new int[] {3, 5};

		public static bool IsStarterPack(string productId)
		{
			return StarterPackNumber(productId) > 0;
		}

		/// <summary>
		/// packNumber is 1 or 2.
		/// </summary>
		public static string StarterPackId(int packNumber)
		{
			return starterPackIds[packNumber - 1];
		}

		/// <summary>
		/// 1 or 2 for a starter pack, 0 for any other product.
		/// </summary>
		public static int StarterPackNumber(string productId)
		{
			return System.Array.IndexOf(starterPackIds, productId) + 1;
		}

		/// <summary>
		/// Hard coins the product gives (starter packs too); 0 for an unknown id.
		/// </summary>
		public static int HardCoinsForProduct(string unibillId)
		{
			int pack = StarterPackNumber(unibillId);
			if (pack > 0)
			{
				return starterPackCoins[pack - 1];
			}
			int index = System.Array.IndexOf(coinIds, unibillId);
			return index >= 0 ? coinAmounts[index] : 0;
		}

		/// <summary>
		/// How many of each power-up the product gives (only starter packs give any).
		/// </summary>
		public static int PowerUpsForProduct(string unibillId)
		{
			int pack = StarterPackNumber(unibillId);
			return pack > 0 ? starterPackPowerUps[pack - 1] : 0;
		}
	}
}
