using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Responses;

public class StoreItem : MonoBehaviour
{
	public TextMeshPro amountLabel;

	public string unibillId;

	public event Action<int> OnPurchaseButtonPressed;

	public void UpdatePriceFromUnibill(bool disable)
	{
	}
}
