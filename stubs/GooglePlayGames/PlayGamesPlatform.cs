// Stand-in for the Google Play Games plugin (GooglePlayGames.PlayGamesPlatform): Activate makes it
// UnityEngine.Social's platform; signing in succeeds on the next frame with a player id for this
// device, unless env GOOGLE_PLAY_SIGN_IN is "no"; achievements reported are logged.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	// The game imports this namespace; nothing in it is used.
	internal static class BasicApiNamespace { }
}

namespace GooglePlayGames
{
	// The platform and its one local user, the player of this device.
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		static PlayGamesPlatform instance;
		static Runner runner;
		string playerId;

		public static PlayGamesPlatform Activate()
		{
			Debug.Log("Google Play Games: Activate");
			if (instance == null) instance = new PlayGamesPlatform();
			Social.Active = instance;
			return instance;
		}

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return playerId != null; } }
		public string id { get { return playerId ?? "0"; } }

		public void Authenticate(Action<bool> callback)
		{
			Debug.Log("Google Play Games: sign in");
			Runner.Later(ref runner, "PlayGamesRunner", () => {
				bool ok = Environment.GetEnvironmentVariable("GOOGLE_PLAY_SIGN_IN") != "no";
				if (ok) playerId = "g" + Runner.Hash(SystemInfo.deviceUniqueIdentifier);
				Debug.Log("Google Play Games: sign in -> " + (ok ? "ok, player " + playerId : "failed"));
				if (callback != null) callback(ok);
			});
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = authenticated;
			Debug.Log("Google Play Games: report " + achievementID + " " + progress + "%" + (ok ? "" : " (not signed in)"));
			Runner.Later(ref runner, "PlayGamesRunner", () => { if (callback != null) callback(ok); });
		}

		public void ShowAchievementsUI() { Debug.Log("Google Play Games: show achievements"); }

		// For tests: signed out, and a new platform on the next Activate.
		public static void Reset()
		{
			if (instance != null) instance.playerId = null;
			instance = null;
			Runner.Drop(ref runner);
		}
	}
}
