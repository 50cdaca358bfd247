// Stand-in for the GameSparks SDK's entry points (GameSparks.Core.GS, the GameSparksUnity component)
// and, in GSBackend, for the GameSparks server itself: device and Facebook authentication (a Facebook
// connect links the account to the signed-in player), log events answered from JSON files, push
// registration. Every answer arrives on the next frame.
using System;
using System.Collections.Generic;
using System.IO;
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

		internal static void SetAvailable()
		{
			if (Available) return;
			Available = true;
			Debug.Log("GameSparks: available True");
			if (GameSparksAvailable != null) GameSparksAvailable(true);
		}

		// Drops the session; the next request needs a new authentication.
		public static void Reset()
		{
			Available = false;
			Authenticated = false;
			GameSparksAvailable = null;
			GSBackend.Reset();
		}
	}

	// The stand-in server. It tells requests apart by their "@class", not by their C# type.
	internal static class GSBackend
	{
		static Runner runner;
		// The signed-in player, while GS.Authenticated
		static string playerId;

		internal static void Send<TResponse>(GSRequestData request, Func<GSData, TResponse> make, Action<TResponse> success, Action<TResponse> error)
		{
			GSRequestData sent = new GSRequestData(request.BaseData);
			Runner.Later(ref runner, "GameSparksRunner", () => {
				GSData answer = Answer(sent);
				string key = sent.GetString("eventKey");
				bool failed = answer.ContainsKey("error");
				Debug.Log("GameSparks: " + sent.GetString("@class") + (key == null ? "" : " " + key) + " -> " + (failed ? "error " + answer.GetObject("error").JSON : "ok"));
				Action<TResponse> callback = failed ? error : success;
				if (callback != null) callback(make(answer));
			});
		}

		internal static void Reset() { Runner.Drop(ref runner); playerId = null; }

		static GSData Error(string key, object value)
		{
			GSData error = new GSData();
			error.BaseData[key] = value;
			return Answer("error", error);
		}

		static GSData Answer(string key, object value)
		{
			GSData answer = new GSData();
			answer.BaseData[key] = value;
			return answer;
		}

		// The server's answer to one request.
		static GSData Answer(GSRequestData request)
		{
			if (!GS.Available) return Error("error", "timeout");
			switch (request.GetString("@class"))
			{
				case "DeviceAuthenticationRequest":
					return Authenticate("u" + Runner.Hash(request.GetString("deviceId")));
				case "FacebookConnectRequest":
					// Linked to the signed-in player, who stays; with nobody signed in, the account's own player
					return Authenticate(GS.Authenticated ? playerId : "f" + Runner.Hash(request.GetString("accessToken")));
				case "LogEventRequest":
					return GS.Authenticated ? LogEvent(request.GetString("eventKey")) : Error("authentication", "NOTAUTHORIZED");
				case "PushRegistrationRequest":
					return GS.Authenticated ? new GSData() : Error("authentication", "NOTAUTHORIZED");
				default:
					return Error("@class", "UNKNOWN " + request.GetString("@class"));
			}
		}

		static GSData Authenticate(string userId)
		{
			GS.Authenticated = true;
			playerId = userId;
			GSData answer = Answer("userId", userId);
			answer.BaseData["authToken"] = "t" + Runner.Hash(userId + "/" + Guid.NewGuid());
			return answer;
		}

		// The ScriptData of <GAMESPARKS_DATA or gamesparks/ beside the program>/<eventKey>.json (its
		// "scriptData", or the whole file), empty where there is no file, an error where it has "error".
		static GSData LogEvent(string eventKey)
		{
			string dir = Environment.GetEnvironmentVariable("GAMESPARKS_DATA");
			string file = Path.Combine(string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "gamesparks") : dir, eventKey + ".json");
			if (!File.Exists(file)) return Answer("scriptData", new GSData());
			GSData content = (GSData)GSJson.Read(File.ReadAllText(file));
			if (content.ContainsKey("error")) return content.GetObject("error") != null ? Answer("error", content.GetObject("error")) : Error("error", content.Get("error"));
			return Answer("scriptData", content.GetObject("scriptData") ?? content);
		}
	}
}

// The SDK's component; its object is activated by the game once it is ready for GameSparks.
public class GameSparksUnity : MonoBehaviour
{
	void Awake() { GS.SetAvailable(); }
}
