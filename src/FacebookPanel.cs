using System.Collections.Generic;
using UnityEngine;
using TMPro;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

/// <summary>
/// The social panel of a popup: a prompt to join Facebook, or the friends' top scores of a level,
/// asked from the server with the "LevelTopScores" event (script data "scores": a list of
/// {name, score}).
/// </summary>
public class FacebookPanel : MonoBehaviour
{
	public GameObject joinArea;
	public GameObject scoresArea;
	public TextMeshPro[] nameLabels;
	public TextMeshPro[] scoreLabels;

	public void JoinFacebookMode(bool joinMode)
	{
		joinArea.SetActive(joinMode);
		scoresArea.SetActive(!joinMode);
	}

	public void ShowTopScoresForLevel(int levelNumber)
	{
		ShowScores(null);
		if(FB.IsLoggedIn)
		{
			new LogEventRequest().SetEventKey("LevelTopScores").SetEventAttribute("LEVEL", levelNumber).Send(OnTopScores, OnTopScores);
		}
	}

	void OnTopScores(LogEventResponse response)
	{
		// The answer may come after the popup has gone.
		if(this == null)
		{
			return;
		}

		List<GSData> scores = null;
		if(!response.HasErrors && response.ScriptData != null)
		{
			scores = response.ScriptData.GetObjectList("scores");
		}
		ShowScores(scores);
	}

	void ShowScores(List<GSData> scores)
	{
		for(int i = 0; i < nameLabels.Length; i++)
		{
			bool shown = scores != null && i < scores.Count;
			nameLabels[i].text = shown ? scores[i].GetString("name") : "";
			scoreLabels[i].text = shown ? scores[i].GetNumber("score").ToString() : "";
		}
	}
}
