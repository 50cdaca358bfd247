// Stand-in for the GameSparks SDK's entry points (GameSparks.Core.GS, the GameSparksUnity component)
// and, in GSBackend, for the GameSparks server itself: device and Facebook authentication, log
// events answered from JSON files, push registration. Every answer arrives on the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using GameSparks.Core;

namespace GameSparks.Core
{
	public static class GS
	{
		public static bool Available { get; internal set; }
		public static bool Authenticated { get; internal set; }
		// Called with true when GameSparksUnity comes up.
		public static Action<bool> GameSparksAvailable { get; set; }
		// The player the backend authenticated last (null before that).
		public static string UserId { get; internal set; }
		public static string AuthToken { get; internal set; }

		internal static void SetAvailable(bool available)
		{
			if (Available == available) return;
			Available = available;
			Debug.Log("GameSparks: available " + available);
			if (GameSparksAvailable != null) GameSparksAvailable(available);
		}

		// Drops the session; the next request needs a new authentication.
		public static void Reset()
		{
			Available = false;
			Authenticated = false;
			GameSparksAvailable = null;
			UserId = null;
			AuthToken = null;
			GSBackend.Reset();
		}
	}

	// The stand-in server. It tells requests apart by their "@class", not by their C# type.
	public static class GSBackend
	{
		static GSRunner runner;

		// The folder of the <eventKey>.json answers: env GAMESPARKS_DATA, else gamesparks/ beside the program.
		public static string DataFolder
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAMESPARKS_DATA");
				return string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "gamesparks") : dir;
			}
		}

		internal static void Send<TResponse>(GSRequestData request, Func<GSData, TResponse> make, Action<TResponse> success, Action<TResponse> error)
		{
			string what = Describe(request);
			GSRequestData sent = new GSRequestData(request.BaseData);
			if (runner == null)
			{
				GameObject go = new GameObject("GameSparksRunner");
				go.hideFlags = HideFlags.HideInHierarchy;
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<GSRunner>();
			}
			runner.Later(() => {
				GSData answer = Answer(sent);
				bool failed = answer.ContainsKey("error");
				Debug.Log("GameSparks: " + what + " -> " + (failed ? "error " + answer.GetObject("error").JSON : "ok"));
				TResponse response = make(answer);
				Action<TResponse> callback = failed ? error : success;
				if (callback != null) callback(response);
			});
		}

		internal static void Reset()
		{
			if (runner != null) UnityEngine.Object.Destroy(runner.gameObject);
			runner = null;
		}

		static string Describe(GSRequestData request)
		{
			string kind = (request.GetString("@class") ?? "?").TrimStart('.');
			string key = request.GetString("eventKey");
			return key == null ? kind : kind + " " + key;
		}

		static GSData Error(string key, string value)
		{
			GSData answer = new GSData();
			GSData error = new GSData();
			error.BaseData[key] = value;
			answer.BaseData["error"] = error;
			return answer;
		}

		// The server's answer to one request.
		internal static GSData Answer(GSRequestData request)
		{
			if (!GS.Available) return Error("error", "timeout");
			string kind = (request.GetString("@class") ?? "").TrimStart('.');
			switch (kind)
			{
				case "DeviceAuthenticationRequest":
					string deviceId = request.GetString("deviceId");
					if (string.IsNullOrEmpty(deviceId)) return Error("deviceId", "REQUIRED");
					return Authenticate("u" + Hash(deviceId));
				case "FacebookConnectRequest":
					string token = request.GetString("accessToken");
					if (string.IsNullOrEmpty(token)) return Error("accessToken", "REQUIRED");
					return Authenticate("f" + Hash(token));
				case "LogEventRequest":
					if (!GS.Authenticated) return Error("authentication", "NOTAUTHORIZED");
					return LogEvent(request.GetString("eventKey"));
				case "PushRegistrationRequest":
					if (!GS.Authenticated) return Error("authentication", "NOTAUTHORIZED");
					string pushId = request.GetString("pushId");
					if (string.IsNullOrEmpty(pushId)) return Error("pushId", "REQUIRED");
					GSData reg = new GSData();
					reg.BaseData["registrationId"] = "r" + Hash(GS.UserId + "/" + pushId);
					return reg;
				default:
					return Error("@class", "UNKNOWN " + kind);
			}
		}

		static GSData Authenticate(string userId)
		{
			bool newPlayer = RememberPlayer(userId);
			GS.Authenticated = true;
			GS.UserId = userId;
			GS.AuthToken = "t" + Hash(userId + "/" + Guid.NewGuid());
			GSData answer = new GSData();
			answer.BaseData["userId"] = userId;
			answer.BaseData["authToken"] = GS.AuthToken;
			answer.BaseData["displayName"] = "Player " + userId.Substring(1, 6);
			answer.BaseData["newPlayer"] = newPlayer;
			return answer;
		}

		// True the first time this player is seen; seen players are kept in a file.
		static bool RememberPlayer(string userId)
		{
			string file = Path.Combine(Application.persistentDataPath, "gamesparks_players.txt");
			try
			{
				if (File.Exists(file) && Array.IndexOf(File.ReadAllLines(file), userId) >= 0) return false;
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.AppendAllText(file, userId + "\n");
			}
			catch (Exception e) { Debug.LogWarning("GameSparks: can't keep players in " + file + ": " + e.Message); }
			return true;
		}

		static GSData LogEvent(string eventKey)
		{
			if (string.IsNullOrEmpty(eventKey)) return Error("eventKey", "REQUIRED");
			GSData answer = new GSData();
			string file = Path.Combine(DataFolder, eventKey + ".json");
			if (!File.Exists(file))
			{
				answer.BaseData["scriptData"] = new GSData();
				return answer;
			}
			GSData content;
			try { content = GSJson.Read(File.ReadAllText(file)) as GSData; }
			catch (Exception e) { return Error("file", eventKey + ".json: " + e.Message); }
			if (content == null) return Error("file", eventKey + ".json holds no object");
			if (content.ContainsKey("error"))
			{
				answer.BaseData["error"] = content.GetObject("error") ?? Error("error", Convert.ToString(content.Get("error"))).GetObject("error");
				return answer;
			}
			answer.BaseData["scriptData"] = content.ContainsKey("scriptData") ? content.GetObject("scriptData") ?? new GSData() : content;
			return answer;
		}

		// First 12 hex digits of the SHA-256 of the text.
		internal static string Hash(string text)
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

	// Hidden object that delivers the backend's answers one frame after the request.
	internal class GSRunner : MonoBehaviour
	{
		readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

		internal void Later(Action action) { queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action)); }

		void Update()
		{
			// Only what was asked before this frame began; answers may queue more for the next one.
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

// The SDK's component; its object is activated by the game once it is ready for GameSparks.
public class GameSparksUnity : MonoBehaviour
{
	void Awake() { GS.SetAvailable(true); }
	void OnEnable() { GS.SetAvailable(true); }
}
