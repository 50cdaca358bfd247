using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Responses;

public class CustomerOrder : MonoBehaviour
{
	public void HandlePieceCollected(GameItem item)
	{
	}

	public Vector3 TargetPosition()
	{
		return default;
	}

	public float TimeLeftForCompleteAnimation()
	{
		return default;
	}

	public void FadeOut(float delay)
	{
	}

	public void SlideIntoSpot(Vector3 position, float delay)
	{
	}

	public void FadeIntoSpot(Vector3 position, float delay)
	{
	}

	public void LoadGoal(BaklavaGoal goal)
	{
	}

	public void UpdateNumItems(int numItems)
	{
	}

	public int orderID;

	public GameObject orderSpriteObject;

	public int GetNumberOfItems()
	{
		return default;
	}
}
