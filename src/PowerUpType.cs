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
	public enum PowerUpType
	{
		Glove,
		Spatula,
		Sponge,
		Mixer,
		Knife,
		None,
		Undefined,
	}
}
