using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Responses;

public class BaklavaGoal
{
	public BaklavaGoal Clone()
	{
		return default;
	}

	public bool ShouldAddCookie()
	{
		return default;
	}

	public int itemsToCollect;

	public int itemType = -1; // compile-only declaration for widgets; owner: board

	public bool AcceptsTile(Tile tile)
	{
		return default;
	}

	public void DidCollect()
	{
	}

	public bool AcceptsPiece(Piece piece)
	{
		return default;
	}

	public bool AcceptsToast(GameObject toast)
	{
		return default;
	}

	public bool AcceptsBottle(Bottle bottle)
	{
		return default;
	}

	public bool AcceptsSlice(PizzaSlice slice)
	{
		return default;
	}

	public GoalType goalType;

	public bool IsComplete()
	{
		return default;
	}

	public int orderID;
}
