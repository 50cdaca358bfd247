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
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Spanish = 34, Turkish = 37, Unknown = 42 }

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
		public static string temporaryCachePath { get { return persistentDataPath; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return true; } }
		public static bool isPlaying { get { return true; } }
		public static string version { get { return "1.0"; } }
		public static string unityVersion { get { return "5.3.4f1 (stand-in)"; } }
		public static string bundleIdentifier { get { return "com.baklava.standin"; } }
		public static string identifier { get { return bundleIdentifier; } }
		public static string productName { get { return "Baklava"; } }
		public static string companyName { get { return "Baklava"; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = 30;
		public static bool runInBackground { get; set; }

		/// <summary>Name of the scene loaded last ("" before any).</summary>
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>Position of the loaded scene in Engine.scenes (-1 when unknown).</summary>
		public static int loadedLevel { get; internal set; } = -1;
		public static int levelCount { get { return Engine.scenes.Count; } }

		/// <summary>Queued: carried out at the end of the current frame, or of the next Step when called between frames.</summary>
		public static void LoadLevel(string name) { Engine.QueueLoad(name); }

		public static void LoadLevel(int index)
		{
			int i = 0;
			foreach (string key in Engine.scenes.Keys)
				if (i++ == index) { Engine.QueueLoad(key); return; }
			Debug.LogError("Scene with build index " + index + " couldn't be loaded");
		}

		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		/// <summary>Sends OnApplicationQuit to every live behaviour; Engine.hasQuit becomes true.</summary>
		public static void Quit() { Engine.ApplicationQuit(); }
	}

	public static class SystemInfo
	{
		/// <summary>Env BAKLAVA_DEVICE_ID if set, else an MD5 hex of the machine name (stable for this machine).</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string id = Environment.GetEnvironmentVariable("BAKLAVA_DEVICE_ID");
				if (!string.IsNullOrEmpty(id)) return id;
				using (MD5 md5 = MD5.Create())
				{
					byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName ?? "stand-in"));
					StringBuilder sb = new StringBuilder();
					foreach (byte b in hash) sb.Append(b.ToString("x2"));
					return sb.ToString();
				}
			}
		}
		public static string deviceModel { get { return "Stand-in Device"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return "Android OS (stand-in)"; } }
		public static int systemMemorySize { get { return 2048; } }
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.currentTime; } }
		public static float deltaTime { get { return Engine.currentDelta; } }
		public static float unscaledDeltaTime { get { return Engine.currentDelta; } }
		public static float unscaledTime { get { return (float)Engine.currentTime; } }
		public static float timeSinceLevelLoad { get { return (float)Engine.currentTime; } }
		/// <summary>Simulated like time, so runs are reproducible.</summary>
		public static float realtimeSinceStartup { get { return (float)Engine.currentTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		static void Write(string line)
		{
			lock (Engine.log)
			{
				Console.Out.WriteLine(line);
				Engine.log.Add(line);
			}
		}

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Write(Text(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Write("Warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Write("Error: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

		/// <summary>One line "Exception: Type: message" (the stack trace goes to standard error).</summary>
		public static void LogException(Exception exception)
		{
			if (exception == null) { Write("Exception: Null"); return; }
			Write("Exception: " + exception.GetType().FullName + ": " + exception.Message);
			Console.Error.WriteLine(exception.ToString());
		}
		public static void LogException(Exception exception, Object context) { LogException(exception); }

		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) LogError("Assertion failed: " + Text(message)); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void Break() { }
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

		internal static void ResetCache() { store = null; file = null; }

		static Store Data
		{
			get
			{
				if (store != null) return store;
				file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				store = null;
				if (File.Exists(file))
				{
					try { store = JsonSerializer.Deserialize<Store>(File.ReadAllText(file)); }
					catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + file + ": " + e.Message); }
				}
				if (store == null) store = new Store();
				if (store.ints == null) store.ints = new Dictionary<string, int>();
				if (store.floats == null) store.floats = new Dictionary<string, float>();
				if (store.strings == null) store.strings = new Dictionary<string, string>();
				return store;
			}
		}

		public static void Save()
		{
			Store s = Data;
			try { File.WriteAllText(file, JsonSerializer.Serialize(s, new JsonSerializerOptions { WriteIndented = true })); }
			catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not write " + file + ": " + e.Message); }
		}

		static void Remove(string key)
		{
			Data.ints.Remove(key);
			Data.floats.Remove(key);
			Data.strings.Remove(key);
		}

		public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value ?? ""; Save(); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { float v; return Data.floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }

		public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); Save(); }
		public static void DeleteAll() { Data.ints.Clear(); Data.floats.Clear(); Data.strings.Clear(); Save(); }
	}

	/// <summary>Text read from a file; Resources.Load&lt;TextAsset&gt; looks under Resources.folder.</summary>
	public sealed class TextAsset : Object
	{
		readonly string _text;
		public TextAsset() { _text = ""; }
		public TextAsset(string text) { _text = text ?? ""; }
		public string text { get { return _text; } }
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(_text); } }
		public override string ToString() { return _text; }
	}

	/// <summary>
	/// Load(path) returns a blank prefab: an asset GameObject (no lifecycle, not in the scene, kept across
	/// loads) carrying the component whose class name is the path's last segment, found by name in the
	/// loaded assemblies (game assemblies first), its fields filled with blanks. Cached per path.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

		/// <summary>Folder for TextAsset files: env BAKLAVA_RESOURCES, else the nearest src/Resources above the current or base directory.</summary>
		public static string folder
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("BAKLAVA_RESOURCES");
				if (!string.IsNullOrEmpty(env)) return env;
				foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					{
						string candidate = Path.Combine(d.FullName, "src", "Resources");
						if (Directory.Exists(candidate)) return candidate;
					}
				return Path.Combine(Directory.GetCurrentDirectory(), "src", "Resources");
			}
		}

		internal static void ResetCache() { cache.Clear(); }

		static string LastSegment(string path)
		{
			path = (path ?? "").Replace('\\', '/').TrimEnd('/');
			int i = path.LastIndexOf('/');
			return i < 0 ? path : path.Substring(i + 1);
		}

		/// <summary>A component type with that class name; game types before the stubs' own.</summary>
		internal static Type FindComponentType(string name)
		{
			Type found;
			lock (typeCache)
				if (typeCache.TryGetValue(name, out found)) return found;
			Type fallback = null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t == null || t.Name != name || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract) continue;
					if (Blanks.IsGameType(t)) { found = t; break; }
					if (fallback == null) fallback = t;
				}
				if (found != null) break;
			}
			found = found ?? fallback;
			if (found != null) lock (typeCache) typeCache[name] = found;
			return found;
		}

		public static Object Load(string path) { return Load(path, typeof(GameObject)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type want = systemTypeInstance ?? typeof(Object);
			string key = path + "|" + want.FullName;
			Object cached;
			if (cache.TryGetValue(key, out cached) && !Object.IsNull(cached)) return cached;
			string segment = LastSegment(path);
			Object result;
			if (want == typeof(Sprite)) result = Sprite.Blank(segment);
			else if (want == typeof(AudioClip)) result = AudioClip.Blank(segment);
			else if (want == typeof(TextAsset)) result = LoadText(path);
			else if (typeof(Component).IsAssignableFrom(want))
			{
				GameObject prefab = (GameObject)Load(path, typeof(GameObject));
				result = prefab.GetComponent(want);
			}
			else result = MakePrefab(segment);
			if (result != null) cache[key] = result;
			return result;
		}

		static GameObject MakePrefab(string segment)
		{
			GameObject prefab = new GameObject(segment, true, true);
			Type t = FindComponentType(segment);
			if (t != null) prefab.AddComponent(t);
			else prefab.AddComponent(typeof(SpriteRenderer));
			return prefab;
		}

		static TextAsset LoadText(string path)
		{
			string baseDir = folder;
			string dir = Path.Combine(baseDir, Path.GetDirectoryName(path) ?? "");
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir))
				if (Path.GetFileNameWithoutExtension(f) == name || Path.GetFileName(f) == name)
				{
					TextAsset asset = new TextAsset(File.ReadAllText(f));
					asset.name = name;
					return asset;
				}
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static void UnloadUnusedAssets() { }
	}
}
