// Stand-in for the Unity engine (UnityEngine): Social and the UnityEngine.SocialPlatforms interfaces, with a local platform that never signs in.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}

	/// <summary>The default platform: its user is not authenticated, Authenticate and ReportProgress answer false.</summary>
	public sealed class Local : ISocialPlatform, ILocalUser
	{
		public string id { get { return "0"; } }
		public bool authenticated { get { return false; } }
		public void Authenticate(Action<bool> callback) { callback(false); }

		public ILocalUser localUser { get { return this; } }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
		public void ShowAchievementsUI() { Debug.Log("Social: no achievements UI on the local platform"); }
	}
}

namespace UnityEngine
{
	/// <summary>Forwards to Active, the platform a stand-in installs (Google Play Games); a local one by default.</summary>
	public static class Social
	{
		static ISocialPlatform active = new Local();

		public static ISocialPlatform Active
		{
			get { return active; }
			set { active = value ?? new Local(); }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}
}
