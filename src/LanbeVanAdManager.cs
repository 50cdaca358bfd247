/*
 * Static helpers that report sessions, level results, the tutorial and purchases to the Fox and
 * Flurry analytics plugins, and wrap Chartboost corner interstitials and push registration. There
 * is no instance state. Static flags make session start, Chartboost setup and push registration
 * run once while the app runs, and the Chartboost cache callback is passed on through
 * OnChartboostStateUpdated.
 */
using UnityEngine;
using System.Collections.Generic;
using Baklava;
using I2.Loc;

public class LanbeVanAdManager
{
		public delegate void ChartboostStateUpdated ();

		public static event ChartboostStateUpdated OnChartboostStateUpdated;

		static bool didStartSession = false;
		
		/// <summary>
		/// A repeated call logs a warning and returns before touching any SDK. The flag is set only
		/// after every call has succeeded, so an exception part way through leaves it unset.
		/// </summary>
		public static void StartSession ()
		{
				if (didStartSession) {
						Debug.LogWarning ("LanbeVanAdManager - Session Already Started");
						return;
				}
				
				
				// Fox conversion
				FoxPlugin.sendStartSession ();
				FoxPlugin.sendConversion ("default");
				
				Analytics.FlurryAndroid.SetLogEnabled (false);
				Analytics.FlurryIOS.SetDebugLogEnabled (false);
				MonoSingleton<Analytics.Flurry>.Instance.LogAppVersion (UIController.VersionDisplayString ());
						
				MonoSingleton<Analytics.Flurry>.Instance.StartSession ("YOUR_FLURRY_IOS_API_KEY", "YOUR_FLURRY_ANDROID_API_KEY");
				
				didStartSession = true;
						
						
		}
		
		/// <summary>
		/// With no levelData, the current game's level is used. The index is sent one-based, so
		/// index 0 reports level 1. Any exception, including one from a missing GameController, is
		/// logged and swallowed so the caller is not interrupted.
		/// </summary>
		public static void LogCurrentLevelLost (string lostReason, LevelData levelData = null)
		{
				try {
						if (levelData == null) {
								levelData = GameController.shared.levelData;
						}
						Dictionary<string, string> details = new Dictionary<string, string> (2);
						details ["level"] = (levelData.levelIndex + 1).ToString ();
						details ["reason"] = lostReason;
						MonoSingleton<Analytics.Flurry>.Instance.LogEvent ("LevelLost", details);
						
				} catch (System.Exception e) {
						Debug.LogException (e);
				}
		}
		
		/// <summary>
		/// Same defaulting, one-based level and exception handling as LogCurrentLevelLost, without
		/// a reason.
		/// </summary>
		public static void LogCurrentLevelWon (LevelData levelData = null)
		{
				try {
						if (levelData == null) {
								levelData = GameController.shared.levelData;
						}
						Dictionary<string, string> details = new Dictionary<string, string> (1);
						details ["level"] = (levelData.levelIndex + 1).ToString ();
						MonoSingleton<Analytics.Flurry>.Instance.LogEvent ("LevelWon", details);
				} catch (System.Exception e) {
						Debug.LogException (e);
				}
		}
		
		/// <summary>
		/// Same pattern again, for the LevelStarted event.
		/// </summary>
		public static void LogCurrentLevelStart (LevelData levelData = null)
		{
				try {
						if (levelData == null) {
								levelData = GameController.shared.levelData;
						}
						Dictionary<string, string> details = new Dictionary<string, string> (1);
						details ["level"] = (levelData.levelIndex + 1).ToString ();
						MonoSingleton<Analytics.Flurry>.Instance.LogEvent ("LevelStarted", details);
				} catch (System.Exception e) {
						Debug.LogException (e);
				}
		}
		
		static bool didSetupChartboost = false;

		/// <summary>
		/// Runs once. The cache handler is attached only here, so OnChartboostStateUpdated cannot
		/// fire before setup.
		/// </summary>
		public static void SetupChartboostSession ()
		{
				if (!didSetupChartboost) {
						didSetupChartboost = true;
						
						ChartboostSDK.Chartboost.setShouldPauseClickForConfirmation (false);
						ChartboostSDK.Chartboost.setAutoCacheAds (true);
						
						ChartboostSDK.Chartboost.didCacheInterstitial += DidCacheInterstitial;
				}

		}

		static void DidCacheInterstitial (ChartboostSDK.CBLocation location)
		{
				if (OnChartboostStateUpdated != null) {
						OnChartboostStateUpdated ();
				}
		}
		
		/// <summary>
		/// False before setup and whenever HandShakeManager.shouldShowCornerAd is false, whatever
		/// Chartboost has cached.
		/// </summary>
		public static bool IsCornerInterstitialCached ()
		{
				return didSetupChartboost && HandShakeManager.shared.shouldShowCornerAd
						&& ChartboostSDK.Chartboost.hasInterstitial (ChartboostSDK.CBLocation.CornerPromotion);
		}

		/// <summary>
		/// Shows nothing unless all three checks in IsCornerInterstitialCached pass.
		/// </summary>
		public static void ShowCornerInterstitial ()
		{
				if (IsCornerInterstitialCached ()) {
						ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.CornerPromotion);
				}
		}
		
		/// <summary>
		/// Each mobile platform sends its own LTV id; other platforms send only the Flurry event.
		/// </summary>
		public static void TutorialComplete ()
		{
				// Conversion
				if (Application.platform == RuntimePlatform.IPhonePlayer) {
						// iOS level conversion
						FoxPlugin.sendLtv (5083);	//tutorialCompleted
				} else if (Application.platform == RuntimePlatform.Android) {
						// android level conversion
						FoxPlugin.sendLtv (5085);	//tutorialCompleted
				}
				
				// Flurry
				MonoSingleton<Analytics.Flurry>.Instance.LogEvent ("TutorialComplete");
		}
		
    public static void PurchaseComplete (string unibillId)
    {
		// Debug builds report nothing, not even the Flurry event.
		if (Debug.isDebugBuild) {
			return;
		}
			
				// Fox

				string productIdentifier = unibillId;
				string productName = null;
				// A missing item leaves productName null and skips every Fox call, but the Flurry
				// event below is still logged.
				PurchasableItem purchasableItem = Unibiller.GetPurchasableItemById (unibillId);
				if (purchasableItem != null)
						productName = purchasableItem.name;

				if (purchasableItem != null &&
						(Application.platform == RuntimePlatform.Android ||
						Application.platform == RuntimePlatform.IPhonePlayer)) {

						// Fox Adcap LTV
						FoxPlugin.addParameter ("_sku", productIdentifier);
						FoxPlugin.addParameter ("_currency", purchasableItem.isoCurrencySymbol);
						FoxPlugin.addParameter ("_price", purchasableItem.priceInLocalCurrency.ToString ());

						if (Application.platform == RuntimePlatform.IPhonePlayer) {
								// Fox Adcap LTV
								FoxPlugin.sendLtv (5084);
						} else if (Application.platform == RuntimePlatform.Android) {
								FoxPlugin.sendLtv (5086);
						}
						
						// Fox Adscend revenue events

						if (Baklava.IAPS.IsStarterPack (productIdentifier)) {
								FoxPlugin.sendEventPurchase ("starterPackPurchase", null, null, null, productIdentifier, productName, (double)purchasableItem.priceInLocalCurrency, 1, purchasableItem.isoCurrencySymbol);	// starter packs
						} else {
								FoxPlugin.sendEventPurchase ("coinPurchase", null, null, null, productIdentifier, productName, (double)purchasableItem.priceInLocalCurrency, 1, purchasableItem.isoCurrencySymbol);	// coinPacks
						}
				}
				
				// Flurry
				Dictionary<string, string> details = new Dictionary<string, string> ();
				details ["unibillId"] = unibillId;
				MonoSingleton<Analytics.Flurry>.Instance.LogEvent ("IAP Purchase", details);
    }
	
	
		public static void CanAskForReview ()
		{
				// The prompt texts come from localisation terms, so they follow the current
				// language.
				EtceteraAndroid.askForReview (10, 48, 48, LocalizationManager.GetTermTranslation ("MISC/ENJOYING_STF"), LocalizationManager.GetTermTranslation ("MISC/PLEASE_RATE"), false);
		}
		
		static bool didTryRegisteringForPush = false;
		
		public static void RegisterForPush ()
		{
				// Things in HandShakeManager can get spammy
				if (didTryRegisteringForPush) {
						return;
				}
				
				// The flag is set before the call, so even a failed registration is not attempted
				// again while the app runs.
				didTryRegisteringForPush = true;
				FoxPlugin.registerForRemoteNotifications ("YOUR_GOOGLE_PROJECT_NUMBER"); // Google API project number
				

		}

		
}
