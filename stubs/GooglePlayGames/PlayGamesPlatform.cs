// Stand-in for the Google Play Games plugin (GooglePlayGames.PlayGamesPlatform): Activate makes it
// UnityEngine.Social's platform; signing in succeeds on the next frame with a player id for this
// device, unless env GOOGLE_PLAY_SIGN_IN is "no"; achievements reported are kept and logged.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	// The game imports this namespace; nothing in it is used.
	internal static class BasicApiNamespace { }
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;
		static PlayGamesRunner runner;
		readonly PlayGamesLocalUser user;

		// Achievement ids reported so far, in order, for tests.
		public static readonly List<string> ReportedAchievements = new List<string>();

		PlayGamesPlatform() { user = new PlayGamesLocalUser(this); }

		public static PlayGamesPlatform Instance
		{
			get { if (instance == null) instance = new PlayGamesPlatform(); return instance; }
		}

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Activate()
		{
			Debug.Log("Google Play Games: Activate");
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		public bool IsAuthenticated() { return user.authenticated; }

		public void Authenticate(Action<bool> callback) { user.Authenticate(callback); }
		public void Authenticate(ILocalUser unused, Action<bool> callback) { user.Authenticate(callback); }

		public void SignOut()
		{
			Debug.Log("Google Play Games: sign out");
			user.SetSignedIn(null);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = user.authenticated;
			Debug.Log("Google Play Games: report " + achievementID + " " + progress + "%" + (ok ? "" : " (not signed in)"));
			if (ok) ReportedAchievements.Add(achievementID);
			Later(() => { if (callback != null) callback(ok); });
		}

		public void ShowAchievementsUI() { Debug.Log("Google Play Games: show achievements"); }
		public void ShowLeaderboardUI() { Debug.Log("Google Play Games: show leaderboards"); }

		// For tests: signed out, nothing reported, not the active platform's state any more.
		public static void Reset()
		{
			if (instance != null) instance.user.SetSignedIn(null);
			instance = null;
			ReportedAchievements.Clear();
			if (runner != null) UnityEngine.Object.Destroy(runner.gameObject);
			runner = null;
		}

		internal static void Later(Action action)
		{
			if (runner == null)
			{
				GameObject go = new GameObject("PlayGamesRunner");
				go.hideFlags = HideFlags.HideInHierarchy;
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<PlayGamesRunner>();
			}
			runner.Later(action);
		}
	}

	// The signed-in (or not yet signed-in) player of this device.
	public class PlayGamesLocalUser : ILocalUser
	{
		readonly PlayGamesPlatform platform;
		string playerId;

		internal PlayGamesLocalUser(PlayGamesPlatform platform) { this.platform = platform; }

		public bool authenticated { get { return playerId != null; } }
		public string id { get { return playerId ?? "0"; } }
		public string userName { get { return playerId == null ? "" : "Player " + playerId.Substring(1, 6); } }

		internal void SetSignedIn(string id) { playerId = id; }

		public void Authenticate(Action<bool> callback)
		{
			Debug.Log("Google Play Games: sign in");
			PlayGamesPlatform.Later(() => {
				bool ok = Environment.GetEnvironmentVariable("GOOGLE_PLAY_SIGN_IN") != "no";
				if (ok) SetSignedIn("g" + Hash(SystemInfo.deviceUniqueIdentifier));
				Debug.Log("Google Play Games: sign in -> " + (ok ? "ok, player " + playerId : "failed"));
				if (callback != null) callback(ok);
			});
		}

		public void Authenticate(Action<bool, string> callback)
		{
			Authenticate(ok => { if (callback != null) callback(ok, ok ? null : "sign-in refused"); });
		}

		static string Hash(string text)
		{
			using (SHA256 sha = SHA256.Create())
			{
				byte[] h = sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? ""));
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < 6; i++) sb.Append(h[i].ToString("x2"));
				return sb.ToString();
			}
		}
	}

	// Hidden object that delivers the plugin's answers one frame after the call.
	internal class PlayGamesRunner : MonoBehaviour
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
