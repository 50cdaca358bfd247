using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Responses;

public static class UserDData
{
	public static string GP11()
	{
		return default;
	}

	public static string GP12()
	{
		return default;
	}
}
