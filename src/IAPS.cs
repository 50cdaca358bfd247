using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Responses;

namespace Baklava
{
	public static class IAPS
	{
		public static string StarterPackId(int packNumber) { return default; } // compile-only (ui), owner: data
		public static bool IsStarterPack(string productId)
		{
			return default;
		}
	}
}
