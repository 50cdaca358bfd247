// Stand-in for the Facebook Unity SDK 6.x (FB, FBResult and its delegates, global namespace): Init
// succeeds, Login logs in with an access token made for this device, Logout logs out, AppRequest
// answers with the friends named in env FACEBOOK_FRIENDS (comma-separated). Answers come on the
// next frame.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public FBResult(string text) { Text = text; }
	public string Text { get; private set; }
}

public static class FB
{
	static Runner runner;
	static int requestCount;

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string AccessToken { get; private set; } = "";

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		Debug.Log("Facebook: Init");
		Runner.Later(ref runner, "FacebookRunner", () => {
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		});
	}

	public static void ActivateApp() { Debug.Log("Facebook: ActivateApp"); }

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		Debug.Log("Facebook: Login (" + scope + ")");
		Runner.Later(ref runner, "FacebookRunner", () => {
			IsLoggedIn = true;
			AccessToken = "fb-" + SystemInfo.deviceUniqueIdentifier;
			Debug.Log("Facebook: Login -> logged in");
			if (callback != null) callback(new FBResult("{\"is_logged_in\":true,\"access_token\":\"" + AccessToken + "\"}"));
		});
	}

	public static void Logout()
	{
		Debug.Log("Facebook: Logout");
		Runner.Later(ref runner, "FacebookRunner", () => {
			IsLoggedIn = false;
			AccessToken = "";
		});
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		Debug.Log("Facebook: AppRequest \"" + message + "\" data=" + data);
		Runner.Later(ref runner, "FacebookRunner", () => {
			string[] friends = (Environment.GetEnvironmentVariable("FACEBOOK_FRIENDS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
			string text = friends.Length == 0 ? "{\"cancelled\":true}" : "{\"request\":\"" + (100000 + ++requestCount) + "\",\"to\":" + JsonSerializer.Serialize(friends) + "}";
			Debug.Log("Facebook: AppRequest -> " + text);
			if (callback != null) callback(new FBResult(text));
		});
	}

	// For tests: not initialized, logged out, no requests.
	public static void Reset()
	{
		IsInitialized = false;
		IsLoggedIn = false;
		AccessToken = "";
		requestCount = 0;
		Runner.Drop(ref runner);
	}
}
