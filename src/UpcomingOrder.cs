using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Responses;

public class UpcomingOrder : MonoBehaviour
{
	public void FadeOut(float delay)
	{
	}

	public void SlideIntoSpot(Vector3 position, float delay)
	{
	}

	public void FadeIntoSpot(Vector3 position, float delay)
	{
	}

	public void LoadType(object descriptor)
	{
	}

	public int orderID;
}
