using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Responses;

public class Piece : GameItem
{
	public PieceType pieceType;

	public int itemType;
	public bool isCovered; // compile-only (ui), owner: board
}
