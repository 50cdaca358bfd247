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
	public static class Functions
	{
		public static string GetCustomDeviceId()
		{
			return default;
		}

		public static void EqualizeToPlaceholder(Transform item, Transform placeholder)
		{
		}

		public static void EqualizeToPlaceholder(Transform item, Transform placeholder, Vector3 offset)
		{
		}

		public static string MakeYellow(string text)
		{
			return default;
		}

		public static Vector2 GetWorldSize()
		{
			return default;
		}

		public static void OpenLink(string url)
		{
		}

		public static float GetTextWidth(TextMeshPro text)
		{
			return default;
		}

		public static void FitTextToWidth(TextMeshPro text, float width, float maxScale)
		{
		}

		public static void SetTouchInputEnabled(GameObject root, bool isEnabled)
		{
		}

		public static void EqualizeSortingToPlaceholder(SpriteRenderer renderer, SpriteRenderer placeholder)
		{
		}
	}
}
