using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Responses;

public class PathTween : MonoBehaviour
{
	public void Init(Vector3 target)
	{
	}
}
