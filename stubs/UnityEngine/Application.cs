// Stand-in for the Unity engine (UnityEngine): Application, SystemInfo, Time, Debug, PlayerPrefs and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		/// <summary>The env variable BAKLAVA_DATA, else a "baklava" folder under the temp dir; created if missing.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("BAKLAVA_DATA");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "baklava");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		/// <summary>Name of the scene loaded last ("" before any).</summary>
		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>Queued: carried out at the end of the current frame, or of the next Step when called between frames.</summary>
		public static void LoadLevel(string name) { Engine.QueueLoad(name); }

		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class SystemInfo
	{
		/// <summary>An MD5 hex of the machine name (stable for this machine).</summary>
		public static string deviceUniqueIdentifier { get { return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))); } }
		public static string deviceModel { get { return "Stand-in Device"; } }
		public static string operatingSystem { get { return "Android OS (stand-in)"; } }
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.currentTime; } }
		public static float deltaTime { get { return Engine.currentDelta; } }
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		static void Write(string line)
		{
			Console.Out.WriteLine(line);
			Engine.log.Add(line);
		}

		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Log("Error: " + message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

		/// <summary>One line "Exception: Type: message" (the stack trace goes to standard error).</summary>
		public static void LogException(Exception exception)
		{
			Write("Exception: " + exception.GetType().FullName + ": " + exception.Message);
			Console.Error.WriteLine(exception.ToString());
		}
	}

	/// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath: loaded on first use, written on every change.</summary>
	public static class PlayerPrefs
	{
		internal sealed class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;
		static string file;

		internal static void ResetCache() { store = null; }

		static Store Data
		{
			get
			{
				if (store != null) return store;
				file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
				return store;
			}
		}

		public static void Save()
		{
			string json = JsonSerializer.Serialize(Data);
			File.WriteAllText(file, json);
		}

		static Store Set(string key)
		{
			Data.ints.Remove(key);
			Data.floats.Remove(key);
			Data.strings.Remove(key);
			return Data;
		}

		public static void SetInt(string key, int value) { Set(key).ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Set(key).floats[key] = value; Save(); }
		public static void SetString(string key, string value) { Set(key).strings[key] = value ?? ""; Save(); }

		public static int GetInt(string key, int defaultValue = 0) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { float v; return Data.floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }

		public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }
	}

	/// <summary>
	/// Load(path) returns a blank prefab: an asset GameObject (no lifecycle, not in the scene, kept across
	/// loads) carrying the component whose class name is the path's last segment, found by name in the
	/// loaded assemblies (game types first), its fields filled with blanks. Cached per path.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

		internal static void ResetCache() { cache.Clear(); }

		public static Object Load(string path)
		{
			GameObject prefab;
			if (cache.TryGetValue(path, out prefab)) return prefab;
			string segment = path.Substring(path.LastIndexOf('/') + 1);
			prefab = new GameObject(segment, true, true);
			prefab.AddComponent(FindComponentType(segment) ?? typeof(SpriteRenderer));
			cache[path] = prefab;
			return prefab;
		}

		/// <summary>A component type with that class name; game types before the stubs' own.</summary>
		static Type FindComponentType(string name)
		{
			Type fallback = null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t == null || t.Name != name || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract) continue;
					if (Blanks.IsGameType(t)) return t;
					fallback = fallback ?? t;
				}
			}
			return fallback;
		}
	}
}
