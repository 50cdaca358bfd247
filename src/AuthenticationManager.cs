/*
 * Keeps one scene-level instance that brings up GameSparks, Facebook and Unibill and routes their
 * callbacks into UserData, GSMediator, HandShakeManager and the UI. Init subscribes to GameSparks
 * availability. When the service comes up, an existing session goes straight to
 * NotifyAuthenticated; otherwise UserData starts authentication. Every successful device or
 * Facebook authentication also ends in NotifyAuthenticated, which sends the handshake, loads
 * progress, starts billing and Facebook when needed and retries receipts. Facebook login runs from
 * button calls, waits for SDK initialisation, and is broadcast through static events that respect
 * the isLoggingOut flag.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using GameSparks.Api;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using GameSparks.Core;
using Baklava;

#pragma warning disable 0618

/// <summary>
/// Exists to deal with stuff none of the game scenes need to worry about.
/// </summary>
public class AuthenticationManager : MonoBehaviour
{
	private static AuthenticationManager _shared = null;
	/// <summary>
	/// Falls back to a scene search when Awake has not run yet, so early callers still get the
	/// instance; the result is null if the scene has no manager.
	/// </summary>
	public static AuthenticationManager shared
	{
		get
		{
			if (_shared == null)
			{
				_shared = (AuthenticationManager)FindObjectOfType(typeof(AuthenticationManager));
			}
			return _shared;
		}
	}
	public const string regionString = "WW";
	
	public delegate void AuthEvent(bool status);
	public static event AuthEvent OnFacebookAuthChange;
	public static event AuthEvent OnGSAuthChange;
	public static event AuthEvent OnFacebookLoginPossibleChanged;
	public delegate void UserAuthEvent(string userID);
	public static event UserAuthEvent OnGSUserAuth;
	
	/// <summary>
	/// Set once the Unibill handlers are attached and never cleared here, so the handlers are
	/// attached at most once per instance.
	/// </summary>
	private bool unibillCallbacksRegistered = false;
	private bool didInit = false;
	private bool didInitiateDeviceAuth = false;
	private bool availableCallbackCalledWithTrue = false;
	private bool firstAuthenticationHappened = false;
	
	/// <summary>
	/// Holds a push id that arrived before authentication and handshake. RegisterPushId overwrites
	/// it, so only the latest waiting id is kept until RetryPushId sends it.
	/// </summary>
	private string pushIdToSend = null;
	private string tmpPushId = null;
	/// <summary>
	/// True from FBLogout until polling sees the SDK logged out; while set, the login, logout and
	/// logged-in queries all return false.
	/// </summary>
	private bool isLoggingOut = false;
	
	// Allows Facebook login without being authenticated with Game Sparks first
	private bool dontRequireAuthForFacebookLogin = false;
	/// <summary>
	/// Set when the login button is pressed before Facebook finishes initialising;
	/// OnFacebookInitResult consumes it and starts the login.
	/// </summary>
	private bool fbLoginOnInit = false;

	/// <summary>
	/// Handlers are attached before Initialise so they are in place when billing starts reporting;
	/// Initialise still runs on the repeat path.
	/// </summary>
	private void InitUnibill()
	{
		if (!unibillCallbacksRegistered)
		{
			Unibiller.onBillerReady += OnBillerReady;
			Unibiller.onTransactionsRestored += OnTransactionsRestored;
			Unibiller.onPurchaseCancelled += OnPurchaseCancelled;
			Unibiller.onPurchaseFailed += OnPurchaseFailed;
			Unibiller.onPurchaseCompleteEvent += OnPurchaseCompleted;
			Unibiller.onPurchaseDeferred += OnPurchaseDeferred;
			unibillCallbacksRegistered = true;
		}
		else
		{
			Debug.Log("Unibill tried to register for callbacks twice. This message is harmless");
		}
		Unibiller.Initialise();
	}
	
	private void OnBillerReady(UnibillState state)
	{
		Debug.Log("onBillerReady:" + state);
		// Signals price listeners whenever the biller reports, whatever state it reports.
		EventManager.PriceChange();
	}
	
	private void OnTransactionsRestored(bool success)
	{
		Debug.Log("Transactions restored.");
	}
	
	private void OnPurchaseCompleted(PurchaseEvent e)
	{
		Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
		Debug.Log("Receipt: " + e.Receipt);
		Debug.Log (string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));

		UserData.current.IAPReceiptReceived(e.Receipt, e.PurchasedItem);
	}
	
	private void OnPurchaseCancelled(PurchasableItem item)
	{
		Debug.Log("Purchase cancelled: " + item.Id);
		UserData.current.IAPCancelled();
	}
	
	private void OnPurchaseDeferred(PurchasableItem item)
	{
		Debug.Log("Purchase deferred blud: " + item.Id);
		UserData.current.IAPDeferred();
	}
	
	private void OnPurchaseFailed(PurchasableItem item)
	{
		Debug.Log("Purchase failed: " + item.Id);
		UserData.current.IAPFailed();
	}
	
	void Awake()
	{
		GameSparks.Platforms.ReminderToCheckPlatformBaseModifications.ReminderToCheckPlatformBaseModificationsFunction();

		// The getter may already have stored this instance before Awake, hence the identity check;
		// a duplicate destroys its whole GameObject, not just the component.
		if (_shared != null && _shared != this)
		{
			Debug.LogError("More than one AuthenticationManager!");
			Destroy(this.gameObject);
		}
		else if (_shared == null)
		{
			_shared = this;
		}
	}
	
	/// <summary>
	/// Repeated calls are ignored. The availability handler is attached before the GameSparksUnity
	/// object is enabled; NotifyAuthenticated calls FB.Init again if Facebook is still not
	/// initialised.
	/// </summary>
	public void Init(GameSparksUnity gameSparks)
	{
		if (!didInit)
		{
			UserData.current.Init();
			GS.GameSparksAvailable += GameSparksAvailableChanged;
			GSMediator.shared.Init();
			gameSparks.gameObject.SetActive(true);
			FB.Init(OnFacebookInitResult, OnFacebookHideUnity);
			didInit = true;
		}
	}
	
	/// <summary>
	/// Stricter than GS.Available alone: the last availability callback must also have reported
	/// true.
	/// </summary>
	public bool IsGSAvailable()
	{
		return GS.Available && availableCallbackCalledWithTrue;
	}
	
	public bool IsGSAuthenticated()
	{
		return GS.Authenticated && GS.Available;
	}
	
	/// <summary>
	/// On true, an existing session goes to NotifyAuthenticated and otherwise UserData starts
	/// authentication; on false only the flag is cleared.
	/// </summary>
	void GameSparksAvailableChanged(bool available)
	{
		availableCallbackCalledWithTrue = available;
		if (available)
		{
			if (GS.Authenticated)
			{
				NotifyAuthenticated();
			}
			else
			{
				Debug.Log("Start auth process");
				UserData.current.StartAuthenticationProcess();
			}
		}
	}
	
	/// <summary>
	/// Runs only while GameSparks is available and unauthenticated, and only once per instance. The
	/// flag is set before sending and nothing clears it, so a failed request is only logged and
	/// later calls do nothing.
	/// </summary>
	public void DeviceAuthenticate(string loginDeviceId, string loginDeviceOS, string loginDeviceType, string loginOperatingSystem)
	{
		if (GS.Available && !GS.Authenticated && !didInitiateDeviceAuth)
		{
			Debug.Log ("Device authenticating");
			didInitiateDeviceAuth = true;
			var req = new ModifiedDeviceAuthenticationRequest(loginDeviceId, loginDeviceOS, loginDeviceType, loginOperatingSystem);

			// The region goes into both the segments and the script data, as in the Facebook
			// connect request.
			GSRequestData segments = new GSRequestData();
			segments.AddString("REGION", AuthenticationManager.regionString);
			req.SetSegments(segments);

			// Add our clever device id generator
			Dictionary<string, object> scriptData = new Dictionary<string, object>(1);
			scriptData["actualDeviceId"] = Baklava.Functions.GetCustomDeviceId ();
			scriptData["Platform"] = PlatformString();
			scriptData["Region"] = AuthenticationManager.regionString;
			req.SetScriptData(new GSRequestData(scriptData));

			req.Send((response) => {
				GSDeviceAuthenticatedWithResponse(response);
			}, (response) => {
				Debug.LogError ("auth fail: " + response.JSONString);
			});
		}
	}
	
	/// <summary>
	/// Runs after every authentication, so its one-time steps are guarded: the handshake by
	/// didSendHandShake, the progress load by firstAuthenticationHappened, billing and Facebook by
	/// their initialised checks. The auth event and receipt retry happen on every call.
	/// </summary>
	void NotifyAuthenticated()
	{
		if (GS.Authenticated)
		{
			Debug.Log("Notify authenticated: " + GS.Authenticated);

			StartHandShake ();
			
			if (!firstAuthenticationHappened)
			{
				firstAuthenticationHappened = true;
				GSMediator.shared.LoadGameProgress();
			}

			if (OnGSAuthChange != null)
				OnGSAuthChange(true);
			// Billing is set up only after authentication, not in Init.
			if (!Unibiller.Initialised)
				InitUnibill();
			if (!FB.IsInitialized)
				FB.Init(OnFacebookInitResult, OnFacebookHideUnity);
			
			UserData.current.RetryReceipts();
		}
	}

	void GSFacebookAuthenticatedWithResponse(GSTypedResponse response)
	{
		UserData.current.HandlePossibleUserChangeAfterFacebookAuth(response);
		NotifyAuthenticated();
	}
	
	void GSDeviceAuthenticatedWithResponse(GSTypedResponse response)
	{
		UserData.current.HandlePossibleUserChangeAfterDeviceAuth(response);
		NotifyAuthenticated();
	}
	
	/// <summary>
	/// With nothing parked this does nothing. It does not check authentication itself;
	/// FinalSendPushRegistration does that when the delay ends.
	/// </summary>
	public void RetryPushId()
	{
		if (pushIdToSend != null)
		{
			SendPushRegistration(pushIdToSend);
			pushIdToSend = null;
		}
	}
	
	/// <summary>
	/// Sends at once only when authenticated and the handshake has arrived; otherwise the id waits
	/// for RetryPushId.
	/// </summary>
	public void RegisterPushId(string pushId)
	{
		if (IsGSAuthenticated() && HandShakeManager.shared.didReceiveHandShake)
		{
			SendPushRegistration(pushId);
		}
		else
		{
			pushIdToSend = pushId;
		}
	}
	
	/// <summary>
	/// The send is delayed by 8 seconds. A second call within that window replaces tmpPushId and
	/// starts the delay again, so only the newer id is sent.
	/// </summary>
	void SendPushRegistration(string pushId)
	{
		tmpPushId = pushId;
		
		// add delay
		CancelInvoke("FinalSendPushRegistration");
		// Invoke finds the method by its string name, so renaming FinalSendPushRegistration breaks
		// the delayed send without any compile error.
		Invoke("FinalSendPushRegistration", 8f);
	}
	
	/// <summary>
	/// If GameSparks is not authenticated when the delay ends, the id is dropped rather than parked
	/// in pushIdToSend again.
	/// </summary>
	void FinalSendPushRegistration()
	{
		if (IsGSAuthenticated())
		{
			PushRegistrationRequest req = new PushRegistrationRequest();
			req.SetPushId(tmpPushId);
			req.Send((response) => {
			});
		}
		
		tmpPushId = null;
	}

	/// <summary>
	/// The editor and all other platforms get Unknown, and the auth, connect and handshake requests
	/// then carry that value.
	/// </summary>
	public string PlatformString()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			return "ANDROID";
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return "IOS";
		}

		return "Unknown";
	}
	
	// Facebook & Game Sparks
	#region Facebook/GameSparks

	public bool IsFacebookLoginPossible()
	{
		// Example: if the SDK is initialised and logged out and GameSparks is available but
		// unauthenticated, the result is false unless DontRequireAuthForFacebookLogin(true) was
		// called. During a logout it is always false.
		return FB.IsInitialized && !FB.IsLoggedIn && GS.Available && (GS.Authenticated || dontRequireAuthForFacebookLogin) && !isLoggingOut;
	}

	public bool IsFacebookLogoutPossible()
	{
		return FB.IsInitialized && FB.IsLoggedIn && !isLoggingOut;
	}

	/// <summary>
	/// Same test as IsFacebookLogoutPossible; both turn false as soon as a logout starts, before
	/// the SDK has finished.
	/// </summary>
	public bool IsFacebookLoggedIn()
	{
		return FB.IsInitialized && FB.IsLoggedIn && !isLoggingOut;
	}
	
	public bool IsGameSparksLoggedIn()
	{
		return GS.Available && GS.Authenticated;
	}
	
	public void DontRequireAuthForFacebookLogin(bool dontRequire)
	{
		// Raises the event only on a real change, so repeated calls with the same value stay
		// silent.
		if (dontRequire != dontRequireAuthForFacebookLogin)
		{
			dontRequireAuthForFacebookLogin = dontRequire;
			if (OnFacebookLoginPossibleChanged != null)
				OnFacebookLoginPossibleChanged(IsFacebookLoginPossible());
		}
	}
	
	/// <summary>
	/// Checks every half second until the SDK stops reporting a login, then clears isLoggingOut and
	/// announces whether login is possible. If the SDK never logs out, the flag stays set.
	/// </summary>
	IEnumerator PollForFBLogoutFinish()
	{
		while (FB.IsLoggedIn)
		{
			yield return new WaitForSeconds(0.5f);
		}
		isLoggingOut = false;
		if (OnFacebookLoginPossibleChanged != null)
			OnFacebookLoginPossibleChanged(IsFacebookLoginPossible());
	}

	/// <summary>
	/// isLoggingOut is set before the events fire, so listeners already see login as impossible and
	/// the user as logged out.
	/// </summary>
	void FBLogout()
	{
		isLoggingOut = true;
		if (OnFacebookLoginPossibleChanged != null)
			OnFacebookLoginPossibleChanged(IsFacebookLoginPossible());
		if (OnFacebookAuthChange != null)
			OnFacebookAuthChange(IsFacebookLoggedIn());

		FB.Logout();
		StartCoroutine(PollForFBLogoutFinish());
	}

	/// <summary>
	/// The wait UI shown here is ended by FacebookLoginSuccess or FacebookLoginFailed. If the SDK
	/// is not ready, the login is deferred to OnFacebookInitResult.
	/// </summary>
	public void UserPressedFacebookLogInButton()
	{
		UIController.shared.StartWait(true);
		if (FB.IsInitialized)
		{
			CallFBLogin();
		}
		else
		{
			fbLoginOnInit = true;
		}
	}

	public void UserPressedFacebookLogOutButton()
	{
		FBLogout();
	}

	/// <summary>
	/// Handles the result of both FB.Init calls. A deferred login comes first; otherwise listeners
	/// learn whether login is now possible. A failed initialisation is reported as a failed login.
	/// </summary>
	void OnFacebookInitResult()
	{
		if (FB.IsInitialized)
		{
			// Activation errors are only logged, so they cannot stop the login handling below.
			try
			{
				FB.ActivateApp();
			}
			catch (Exception e)
			{
				Debug.LogWarning(e);
			}
			
			if (fbLoginOnInit)
			{
				fbLoginOnInit = false;
				CallFBLogin();
			}
			else
			{
				if (OnFacebookLoginPossibleChanged != null)
					OnFacebookLoginPossibleChanged(IsFacebookLoginPossible());
			}
		}
		else
		{
			FacebookLoginFailed();
		}
	}

	void CallFBLogin()
	{
		FB.Login("email,user_friends", OnFacebookLoginResult);
	}

	void OnFacebookLoginResult(FBResult fbResult)
	{
		// Success is judged by the SDK's logged-in state once the login call returns.
		if (FB.IsLoggedIn)
		{
			FacebookConnectRequest req = new FacebookConnectRequest();
			req.SetAccessToken(FB.AccessToken);

			GSRequestData segments = new GSRequestData();
			segments.AddString("REGION", AuthenticationManager.regionString);
			req.SetSegments(segments);

			// Add our clever device id generator
			Dictionary<string, object> scriptData = new Dictionary<string, object>(1);
			scriptData["actualDeviceId"] = Baklava.Functions.GetCustomDeviceId ();
			scriptData["Platform"] = PlatformString();
			scriptData["Region"] = AuthenticationManager.regionString;
			req.SetScriptData(new GSRequestData(scriptData));

			// Linking to the current player is suppressed when UserData reports an already linked
			// account, and switching to the player that owns this Facebook account is allowed.
			req.SetDoNotLinkToCurrentPlayer(UserData.current.HasLinkedFBAccount());
			req.SetSwitchIfPossible(true);

			req.Send((response) =>
			{
				GSFacebookAuthenticationResponse(response);
			});
		}
		else
		{
			FacebookLoginFailed();
		}
	}

	/// <summary>
	/// On a GameSparks error the Facebook session is logged out, so the SDK is not left logged in
	/// without a GameSparks connection. On success the UI is released before UserData and
	/// NotifyAuthenticated handle the response.
	/// </summary>
	void GSFacebookAuthenticationResponse(GSTypedResponse response)
	{
		if (response.HasErrors)
		{
			FBLogout();
			FacebookLoginFailed();
		}
		else
		{
			FacebookLoginSuccess();
			GSFacebookAuthenticatedWithResponse(response);
		}
	}
	
	void FacebookLoginSuccess()
	{
		if (OnFacebookAuthChange != null)
			OnFacebookAuthChange(true);
		UIController.shared.EndWait();
	}
	
	void FacebookLoginFailed()
	{
		if (OnFacebookAuthChange != null)
			OnFacebookAuthChange(false);
		UIController.shared.EndWait();
	}
	
	void OnFacebookHideUnity(bool isGameShown)
	{
	}

	
	#endregion

	// Welcome note
	#region Welcome message

		private bool didSendHandShake = false;

		/// <summary>
		/// Sent once per instance. The flag is set before sending and never cleared here, so a lost
		/// response is not resent. The language code is lowercased before sending.
		/// </summary>
		public void StartHandShake()
		{
				if (!didSendHandShake) {
					didSendHandShake = true;
					LogEventRequest_HandShake req = new LogEventRequest_HandShake();
					req.Set_Platform(PlatformString());
					req.Set_Region(AuthenticationManager.regionString);
					req.Set_DeviceID(Baklava.Functions.GetCustomDeviceId ());
					req.Set_AppVersion(UIController.VersionString());
					req.Set_Build (UIController.BuildVersion ());
					req.Set_LastShownNews (HandShakeManager.shared.lastShownNewsId);
					req.Set_LanguageCode (I2.Loc.LocalizationManager.CurrentLanguageCode.ToLowerInvariant ());
					req.Send((response) => {
						HandShakeManager.shared.ProcessHandShakeResponse(response);
					});
				}
		}
		
	#endregion

	// Noise for app state
	#region App State Handling
	public void ApplicationPauseStatus(bool pauseStatus)
	{
		// Saves only when the app goes into the background; resuming does nothing.
		if (pauseStatus)
		{
			UserData.current.Save();
		}
	}
	
	public void ApplicationQuit()
	{
		UserData.current.Save();
	}
	#endregion
	
	#region Scene Load Notification
	
	public void DidLoadEntryScene()
	{
	}
	
	public void WillLoadEntryScene()
	{
	}
	
	public void WillLoadMapSceneFromEntry()
	{
	}
	
	/// <summary>
	/// Progress is reloaded on every return from a game; receipts are retried only when GameSparks
	/// is logged in.
	/// </summary>
	public void WillLoadMapSceneFromGame()
	{
		GSMediator.shared.LoadGameProgress();
		if (IsGameSparksLoggedIn())
		{
			UserData.current.RetryReceipts();
		}
	}
	
	public void DidLoadMapScene()
	{
	}
	
	#endregion
}
