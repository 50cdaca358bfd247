using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Responses;

public static class TweenUtils
{
	public static void Fade(SpriteRenderer renderer, float toAlpha, float duration)
	{
	}
}
