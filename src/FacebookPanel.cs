using UnityEngine;
using TMPro;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

/// <summary>
/// The social panel of a popup: a prompt to join Facebook, or the friends' top scores of a level,
/// asked from the server with the "LevelTopScores" event. The answer's script data "scores" holds
/// one {name, score} per rank, under the keys "1", "2", ...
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
			new LogEventRequest().SetEventKey("LevelTopScores").SetEventAttribute("LEVEL", levelNumber.ToString()).Send(OnTopScores, OnTopScores);
		}
	}

	void OnTopScores(LogEventResponse response)
	{
		// The answer may come after the popup has gone.
		if(this == null)
		{
			return;
		}

		GSData scores = null;
		if(!response.HasErrors && response.ScriptData != null)
		{
			scores = response.ScriptData.GetObject("scores");
		}
		ShowScores(scores);
	}

	void ShowScores(GSData scores)
	{
		for(int i = 0; i < nameLabels.Length; i++)
		{
			GSData entry = (scores != null) ? scores.GetObject((i + 1).ToString()) : null;
			nameLabels[i].text = (entry != null) ? entry.GetString("name") : "";
			scoreLabels[i].text = (entry != null) ? entry.GetNumber("score").ToString() : "";
		}
	}
}
