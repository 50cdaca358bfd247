// Stand-in for the Facebook Unity SDK 6.x (FB, FBResult and its delegates, global namespace): Init
// succeeds, Login logs in with an access token made for this device, Logout logs out, AppRequest
// answers with the friends named in env FACEBOOK_FRIENDS (comma-separated). Answers come on the
// next frame.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public FBResult(string text, string error = null) { Text = text; Error = error; }
	public string Text { get; private set; }
	public string Error { get; private set; }
}

public static class FB
{
	static FBRunner runner;
	static int requestCount;

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; } = "";
	public static string AccessToken { get; private set; } = "";
	public static string AppId { get { return "000000000000000"; } }
	// Every AppRequest answer so far (its JSON text), for tests.
	public static readonly List<string> SentRequests = new List<string>();

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		Debug.Log("Facebook: Init");
		Later(() => {
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		});
	}

	public static void ActivateApp() { Debug.Log("Facebook: ActivateApp"); }

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		Debug.Log("Facebook: Login (" + scope + ")");
		Later(() => {
			FBResult result;
			if (!IsInitialized)
				result = new FBResult(null, "FB.Init has not been called");
			else
			{
				IsLoggedIn = true;
				AccessToken = "fb-" + SystemInfo.deviceUniqueIdentifier;
				UserId = Digits(AccessToken);
				result = new FBResult("{\"is_logged_in\":true,\"user_id\":\"" + UserId + "\",\"access_token\":\"" + AccessToken + "\"}");
			}
			Debug.Log("Facebook: Login -> " + (result.Error ?? "logged in as " + UserId));
			if (callback != null) callback(result);
		});
	}

	public static void Logout()
	{
		Debug.Log("Facebook: Logout");
		Later(() => {
			IsLoggedIn = false;
			UserId = "";
			AccessToken = "";
		});
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		Debug.Log("Facebook: AppRequest \"" + message + "\" data=" + data);
		Later(() => {
			List<string> friends = new List<string>();
			string env = Environment.GetEnvironmentVariable("FACEBOOK_FRIENDS") ?? "";
			foreach (string part in env.Split(','))
			{
				string id = part.Trim();
				if (id.Length == 0 || friends.Contains(id)) continue;
				if (excludeIds != null && Array.IndexOf(excludeIds, id) >= 0) continue;
				if (maxRecipients.HasValue && friends.Count >= maxRecipients.Value) break;
				friends.Add(id);
			}
			string text;
			if (friends.Count == 0) text = "{\"cancelled\":true}";
			else
			{
				requestCount++;
				text = "{\"request\":\"" + (100000 + requestCount) + "\",\"to\":" + JsonSerializer.Serialize(friends) + "}";
			}
			SentRequests.Add(text);
			Debug.Log("Facebook: AppRequest -> " + text);
			if (callback != null) callback(new FBResult(text));
		});
	}

	// For tests: not initialized, logged out, no requests.
	public static void Reset()
	{
		IsInitialized = false;
		IsLoggedIn = false;
		UserId = "";
		AccessToken = "";
		requestCount = 0;
		SentRequests.Clear();
		if (runner != null) UnityEngine.Object.Destroy(runner.gameObject);
		runner = null;
	}

	// A numeric id like Facebook's, made from the text.
	static string Digits(string text)
	{
		using (SHA256 sha = SHA256.Create())
		{
			byte[] h = sha.ComputeHash(Encoding.UTF8.GetBytes(text));
			return (BitConverter.ToUInt64(h, 0) % 1000000000000000UL).ToString("D15");
		}
	}

	static void Later(Action action)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("FacebookRunner");
			go.hideFlags = HideFlags.HideInHierarchy;
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<FBRunner>();
		}
		runner.Later(action);
	}
}

// Hidden object that delivers Facebook's answers one frame after the call.
internal class FBRunner : MonoBehaviour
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
