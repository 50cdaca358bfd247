// Stand-in for the F.O.X ad-tracking plugin by CyberZ (FoxPlugin, global namespace): keeps what it
// is told in lists and logs it; registerForRemoteNotifications answers on the next frame through
// OnRegisteredForRemoteNotifications with a push id for this device.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class FoxPlugin
{
	static FoxRunner runner;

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
		string line = eventName + " " + sku + " " + itemName + " " + price.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + quantity + " " + currency;
		PurchaseEvents.Add(line);
		Debug.Log("Fox: purchase event " + line);
	}

	public static void registerForRemoteNotifications(string senderId)
	{
		PushSenderIds.Add(senderId);
		Debug.Log("Fox: register for remote notifications, sender " + senderId);
		if (runner == null)
		{
			GameObject go = new GameObject("FoxRunner");
			go.hideFlags = HideFlags.HideInHierarchy;
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<FoxRunner>();
		}
		runner.Later(() => {
			string pushId = "push-" + Hash(SystemInfo.deviceUniqueIdentifier);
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
		if (runner != null) UnityEngine.Object.Destroy(runner.gameObject);
		runner = null;
	}

	static string Hash(string text)
	{
		using (SHA256 sha = SHA256.Create())
		{
			byte[] h = sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? ""));
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < 6; i++) sb.Append(h[i].ToString("x2"));
			return sb.ToString();
		}
	}
}

// Hidden object that delivers the push registration one frame after the call.
internal class FoxRunner : MonoBehaviour
{
	readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

	internal void Later(Action action) { queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action)); }

	void Update()
	{
		List<KeyValuePair<int, Action>> due = queue.FindAll(kv => kv.Key < Time.frameCount);
		queue.RemoveAll(kv => kv.Key < Time.frameCount);
		foreach (KeyValuePair<int, Action> kv in due)
		{
			try { kv.Value(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}
}
