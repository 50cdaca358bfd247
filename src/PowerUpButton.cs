using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Responses;

public class PowerUpButton : MonoBehaviour
{
	public void SetPowerUpSprite(Sprite sprite, PowerUpType puType)
	{
	}

	public void UpdateItemAvailability(int amount)
	{
	}

	public void SetOnlyPressableIfZero(bool onlyIfZero)
	{
	}

	public void SetLocked(bool locked)
	{
	}
}
