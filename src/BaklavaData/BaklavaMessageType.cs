using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Responses;

namespace BaklavaData
{
	public enum BaklavaMessageType
	{
		Unknown,
		LifeSent,
		LifeRequested,
		RoadBlockPassSent,
		RoadBlockPassRequested,
		AppInvite,
	}
}
