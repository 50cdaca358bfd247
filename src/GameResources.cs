using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Responses;

public class GameResources : MonoBehaviour
{
	public static GameResources _shared;

	public static GameResources shared;

	public GameObject tutorialPrefab;

	public GameObject levelStartProductInfo;

	public GameObject SpriteObject(Sprite sprite)
	{
		return default;
	}

	public Sprite blackPixel;

	public Sprite topBackground;

	public Sprite topCaravan;

	public Sprite topCaravanCounter;

	public Sprite topCoverPackageSprite;

	public Sprite[] bigPieceSprites;
}
