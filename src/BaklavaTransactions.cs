using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Responses;

public class BaklavaTransactions
{
	public enum TransactionPossibility
	{
		NoProblem,
		Now,
		Impossible,
		NeedsHardCoins, NeedsSoftCoins, // compile-only (ui), owner: data
	}
}
