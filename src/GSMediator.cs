using System.Collections.Generic;
using UnityEngine;
using GameSparks.Core;
using GameSparks.Api.Requests;

/// <summary>
/// Brings the progress the server keeps for the player into UserData. The "LoadProgress" answer's
/// script data may hold "hardCoins", "softCoins" and "levels": [{"index":0,"stars":3,"score":1200}];
/// what it holds is merged, what it lacks stays as it is.
/// </summary>
public class GSMediator
{
	private static GSMediator _shared = null;
	public static GSMediator shared
	{
		get
		{
			if (_shared == null)
			{
				_shared = new GSMediator();
			}
			return _shared;
		}
	}

	/// <summary>
	/// Nothing to prepare before GameSparks comes up; progress loads once the player is
	/// authenticated.
	/// </summary>
	public void Init()
	{
	}

	public void LoadGameProgress()
	{
		if (!AuthenticationManager.shared.IsGameSparksLoggedIn())
		{
			return;
		}
		new LogEventRequest().SetEventKey("LoadProgress").Send((response) => {
			MergeProgress(response.ScriptData);
		}, (response) => {
			Debug.LogError("GSMediator: progress not loaded: " + response.JSONString);
		});
	}

	/// <summary>
	/// Coins are taken as given; per level the better stars and score are kept.
	/// </summary>
	void MergeProgress(GSData data)
	{
		if (data == null)
		{
			return;
		}
		UserData userData = UserData.current;
		int? hardCoins = data.GetInt("hardCoins");
		if (hardCoins.HasValue)
		{
			userData.hardCoins = hardCoins.Value;
		}
		int? softCoins = data.GetInt("softCoins");
		if (softCoins.HasValue)
		{
			userData.softCoins = softCoins.Value;
		}
		List<GSData> levels = data.GetObjectList("levels");
		if (levels != null)
		{
			foreach (GSData level in levels)
			{
				int? index = level.GetInt("index");
				if (index.HasValue)
				{
					userData.MergeLevelProgress(index.Value, level.GetInt("stars") ?? 0, level.GetInt("score") ?? 0);
				}
			}
		}
		userData.Save();
		EventManager.LevelProgressUpdated();
		EventManager.UserDataUpdated();
	}
}
