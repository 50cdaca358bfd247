// Stand-in for the Flurry analytics Unity plugin (Analytics.Flurry, FlurryAndroid, FlurryIOS and the
// plugin's MonoSingleton<T>): keeps the session and every event in public lists and logs them.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// The plugin's singleton base: Instance finds the component in the scene or makes a hidden object
// for it, kept across scenes.
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)UnityEngine.Object.FindObjectOfType(typeof(T));
				if (instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					go.hideFlags = HideFlags.HideInHierarchy;
					UnityEngine.Object.DontDestroyOnLoad(go);
					instance = go.AddComponent<T>();
				}
			}
			return instance;
		}
	}
}

namespace Analytics
{
	public class Flurry : MonoSingleton<Flurry>
	{
		// Every event logged, as "Name key=value ...", for tests.
		public static readonly List<string> Events = new List<string>();
		public static string AppVersion { get; private set; }
		public static string ApiKey { get; private set; }
		public static bool SessionStarted { get; private set; }

		public void LogAppVersion(string version)
		{
			AppVersion = version;
			Debug.Log("Flurry: app version " + version);
		}

		public void StartSession(string iOSApiKey, string androidApiKey)
		{
			ApiKey = Application.platform == RuntimePlatform.IPhonePlayer ? iOSApiKey : androidApiKey;
			SessionStarted = true;
			Debug.Log("Flurry: start session " + ApiKey);
		}

		public void LogEvent(string eventName, Dictionary<string, string> parameters = null)
		{
			StringBuilder sb = new StringBuilder(eventName);
			if (parameters != null)
				foreach (KeyValuePair<string, string> kv in parameters) sb.Append(' ').Append(kv.Key).Append('=').Append(kv.Value);
			Events.Add(sb.ToString());
			Debug.Log("Flurry: " + sb);
		}

		// For tests: no session, no events.
		public static void Reset()
		{
			Events.Clear();
			AppVersion = null;
			ApiKey = null;
			SessionStarted = false;
		}
	}

	public static class FlurryAndroid
	{
		public static bool LogEnabled { get; private set; }
		public static void SetLogEnabled(bool enabled) { LogEnabled = enabled; Debug.Log("Flurry: Android log " + enabled); }
	}

	public static class FlurryIOS
	{
		public static bool DebugLogEnabled { get; private set; }
		public static void SetDebugLogEnabled(bool enabled) { DebugLogEnabled = enabled; Debug.Log("Flurry: iOS debug log " + enabled); }
	}
}
