// Stand-in for the Chartboost ad SDK (ChartboostSDK.Chartboost, CBLocation): keeps which
// interstitials are cached, tells didCacheInterstitial on the next frame, and logs what it shows.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public sealed class CBLocation
	{
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public override string ToString() { return name; }

		// The game's own locations, added to its copy of the SDK.
		public static readonly CBLocation MapScene = new CBLocation("MapScene");
		public static readonly CBLocation PauseMenuRestart = new CBLocation("PauseMenuRestart");
		public static readonly CBLocation LevelLost = new CBLocation("LevelLost");
		public static readonly CBLocation LevelWon = new CBLocation("LevelWon");
		public static readonly CBLocation CornerPromotion = new CBLocation("CornerPromotion");
	}

	public static class Chartboost
	{
		static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();
		static Runner runner;

		// Every interstitial shown, in order, for tests.
		public static readonly List<CBLocation> Shown = new List<CBLocation>();
		public static bool AutoCacheAds { get; private set; }
		public static bool ShouldPauseClickForConfirmation { get; private set; }

		public static event Action<CBLocation> didCacheInterstitial;

		public static void cacheInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost: cache interstitial " + location);
			Runner.Later(ref runner, "ChartboostRunner", () => {
				cached.Add(location);
				if (didCacheInterstitial != null) didCacheInterstitial(location);
			});
		}

		public static bool hasInterstitial(CBLocation location) { return cached.Contains(location); }

		public static void showInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost: show interstitial " + location + (cached.Remove(location) ? "" : " (not cached)"));
			Shown.Add(location);
			// The SDK fetches the next one by itself when told to.
			if (AutoCacheAds) cacheInterstitial(location);
		}

		public static void setAutoCacheAds(bool autoCacheAds)
		{
			AutoCacheAds = autoCacheAds;
			Debug.Log("Chartboost: auto cache ads " + autoCacheAds);
		}

		public static void setShouldPauseClickForConfirmation(bool shouldPause)
		{
			ShouldPauseClickForConfirmation = shouldPause;
			Debug.Log("Chartboost: pause click for confirmation " + shouldPause);
		}

		// For tests: nothing cached or shown, no listeners.
		public static void Reset()
		{
			cached.Clear();
			Shown.Clear();
			AutoCacheAds = false;
			ShouldPauseClickForConfirmation = false;
			didCacheInterstitial = null;
			Runner.Drop(ref runner);
		}
	}
}
