using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Responses;

public class AudioManager : MonoBehaviour
{
	public void PlaySound(AudioClip clip)
	{
	}

	public AudioClip levelComplete;

	public AudioClip powerUpMixer;

	public AudioClip pizzaBake;

	public AudioClip[] levelStar;

	public AudioClip[] chipBreaks;

	public AudioClip scoreCount;

	public bool soundOn;

	public bool musicOn;
}
