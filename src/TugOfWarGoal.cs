using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Responses;

public class TugOfWarGoal
{
	public BossType bossType;

	public List<int> goodItems;

	public float normalizer;
}
