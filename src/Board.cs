using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Responses;

public class Board : MonoBehaviour
{
	public int numRows, numCols; public Piece PieceAt(int row, int col) { return default; } public Tile TileAt(int row, int col) { return default; } public PizzaSlice SliceAt(int row, int col) { return default; } public Vector3 CellPosition(int row, int col) { return default; } // compile-only (ui), owner: board
	public void CreateBonusSuperItems(int count)
	{
	}

	public void InitGame()
	{
	}

	public void CoverWillFallFromTransform(Transform from)
	{
	}
}
