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

		public static readonly CBLocation Default = new CBLocation("Default");
		public static readonly CBLocation Startup = new CBLocation("Startup");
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
		static ChartboostRunner runner;

		// Every interstitial shown, in order, for tests.
		public static readonly List<CBLocation> Shown = new List<CBLocation>();
		public static bool AutoCacheAds { get; private set; }
		public static bool ShouldPauseClickForConfirmation { get; private set; }

		public static event Action<CBLocation> didCacheInterstitial;
		public static event Action<CBLocation> didDisplayInterstitial;

		public static void cacheInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost: cache interstitial " + location);
			Later(() => {
				cached.Add(location);
				if (didCacheInterstitial != null) didCacheInterstitial(location);
			});
		}

		public static bool hasInterstitial(CBLocation location) { return cached.Contains(location); }

		public static void showInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost: show interstitial " + location + (cached.Contains(location) ? "" : " (not cached)"));
			cached.Remove(location);
			Shown.Add(location);
			if (didDisplayInterstitial != null) didDisplayInterstitial(location);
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
			didDisplayInterstitial = null;
			if (runner != null) UnityEngine.Object.Destroy(runner.gameObject);
			runner = null;
		}

		static void Later(Action action)
		{
			if (runner == null)
			{
				GameObject go = new GameObject("ChartboostRunner");
				go.hideFlags = HideFlags.HideInHierarchy;
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<ChartboostRunner>();
			}
			runner.Later(action);
		}
	}

	// Hidden object that delivers Chartboost's answers one frame after the call.
	internal class ChartboostRunner : MonoBehaviour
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
}
