using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Responses;

public static class Crypto
{
	public static byte[] Encrypt(string plainText, string key)
	{
		return default;
	}

	public static string DecryptFile(string path, string key)
	{
		return default;
	}
}
