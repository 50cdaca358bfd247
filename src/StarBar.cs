using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Responses;

public class StarBar : MonoBehaviour
{
	public void SetPercentage(float percentage, int numStars, bool animated)
	{
	}
}
