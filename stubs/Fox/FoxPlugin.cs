// Stand-in for the F.O.X ad-tracking plugin by CyberZ (FoxPlugin, global namespace): keeps what it
// is told in lists and logs it; registerForRemoteNotifications answers on the next frame through
// OnRegisteredForRemoteNotifications with a push id for this device.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class FoxPlugin
{
	static Runner runner;

	public static int SessionsStarted { get; private set; }
	public static readonly List<string> Conversions = new List<string>();
	public static readonly List<int> Ltvs = new List<int>();
	public static readonly List<KeyValuePair<string, string>> Parameters = new List<KeyValuePair<string, string>>();
	// One line per purchase event: "eventName sku itemName price quantity currency".
	public static readonly List<string> PurchaseEvents = new List<string>();
	public static readonly List<string> PushSenderIds = new List<string>();

	// Raised on the next frame after registerForRemoteNotifications, with this device's push id.
	public static event Action<string> OnRegisteredForRemoteNotifications;

	public static void sendStartSession() { SessionsStarted++; Debug.Log("Fox: start session"); }

	public static void sendConversion(string url) { Conversions.Add(url); Debug.Log("Fox: conversion " + url); }

	public static void sendLtv(int ltvId) { Ltvs.Add(ltvId); Debug.Log("Fox: LTV " + ltvId); }

	public static void addParameter(string name, string value)
	{
		Parameters.Add(new KeyValuePair<string, string>(name, value));
		Debug.Log("Fox: parameter " + name + "=" + value);
	}

	public static void sendEventPurchase(string eventName, string action, string label, string orderId, string sku, string itemName, double price, int quantity, string currency)
	{
		string line = eventName + " " + sku + " " + itemName + " " + price.ToString(CultureInfo.InvariantCulture) + " " + quantity + " " + currency;
		PurchaseEvents.Add(line);
		Debug.Log("Fox: purchase event " + line);
	}

	public static void registerForRemoteNotifications(string senderId)
	{
		PushSenderIds.Add(senderId);
		Debug.Log("Fox: register for remote notifications, sender " + senderId);
		Runner.Later(ref runner, "FoxRunner", () => {
			string pushId = "push-" + Runner.Hash(SystemInfo.deviceUniqueIdentifier);
			Debug.Log("Fox: registered for remote notifications, push id " + pushId);
			if (OnRegisteredForRemoteNotifications != null) OnRegisteredForRemoteNotifications(pushId);
		});
	}

	// For tests: forgets everything it was told, and the listeners.
	public static void Reset()
	{
		SessionsStarted = 0;
		Conversions.Clear(); Ltvs.Clear(); Parameters.Clear(); PurchaseEvents.Clear(); PushSenderIds.Clear();
		OnRegisteredForRemoteNotifications = null;
		Runner.Drop(ref runner);
	}
}
