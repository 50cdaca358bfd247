using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Starts the game as the host does, on a clean engine, clean stand-ins and a fresh data folder,
/// and drives it with the host's commands.
/// </summary>
public static class TestGame
{
	static int run;

	public static void Reset()
	{
		string data = Path.Combine(Path.GetTempPath(), "baklava-tests", Environment.ProcessId + "-" + (run++));
		Directory.CreateDirectory(data);
		Environment.SetEnvironmentVariable("BAKLAVA_DATA", data);
		Environment.SetEnvironmentVariable("GAMESPARKS_DATA", null);
		Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", null);
		Environment.SetEnvironmentVariable("GOOGLE_PLAY_SIGN_IN", null);
		Engine.Reset();
		Holoville.HOTween.HOTween.Reset();
		GameSparks.Core.GS.Reset();
		FB.Reset();
		Unibiller.Reset();
		GooglePlayGames.PlayGamesPlatform.Reset();
		ChartboostSDK.Chartboost.Reset();
		SmartBeat.SmartBeat.Reset();
		FoxPlugin.Reset();
		Analytics.Flurry.Reset();
		EtceteraAndroid.Reset();
		I2.Loc.LocalizationManager.Reset();
		// The game's singletons, run-once flags and static events outlive a scene, as in one app run.
		foreach (Type type in typeof(UIController).Assembly.GetTypes())
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (field.IsLiteral || field.IsInitOnly)
					continue;
				if (field.Name == "_shared" || field.Name == "_current" || typeof(Delegate).IsAssignableFrom(field.FieldType) || (type == typeof(LanbeVanAdManager) && field.FieldType == typeof(bool)))
					field.SetValue(null, null);
			}
		}
	}

	/// <summary>A fresh app: entry scene, sign-in and handshake done, the map on screen.</summary>
	public static void Start()
	{
		Reset();
		Scenes.Start();
		Engine.Run(2f);
	}

	public static void Do(params string[] lines)
	{
		foreach (string line in lines)
			Commands.Run(line);
	}

	public static BaklavaPopup Top()
	{
		return UIController.shared.TopPopup();
	}

	public static bool Logged(string text)
	{
		return Engine.log.Exists(line => line.Contains(text));
	}
}
