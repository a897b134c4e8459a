// Stand-in for Batch's native Android SDK (the Java class com.batch.android.unity.BatchUnityBridge
// that the game's Batch bridge calls through AndroidJavaClass); there is no Batch server here.
// Register() puts it on the device. It answers the bridge's actions, and once the plug-in has
// started it delivers each automatic offer a host or test queued, as JSON, to the plug-in's
// callback object by UnitySendMessage, where the game's own Batch code parses it.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public static class BatchUnityBridge
{
	static string callbackObject;
	static readonly Queue<string> offers = new Queue<string>();

	public static string APIKey { get; private set; }
	public static string GCMSenderID { get; private set; }
	public static bool RegisteredForPush { get; private set; }

	/// <summary>The SDK is on the device: the bridge's AndroidJavaClass finds it.</summary>
	public static void Register()
	{
		callbackObject = null;
		offers.Clear();
		APIKey = null;
		GCMSenderID = null;
		RegisteredForPush = false;
		Host.RegisterJavaClass("com.batch.android.unity.BatchUnityBridge", Call);
	}

	/// <summary>An automatic offer for this player, as JSON; delivered once the plug-in has started.</summary>
	public static void QueueOffer(string offerJson)
	{
		offers.Enqueue(offerJson);
		Deliver();
	}

	static object Call(string method, object[] args)
	{
		string action = (string)args[0];
		JsonElement parameters = JsonDocument.Parse((string)args[1]).RootElement;
		switch (action)
		{
			case "start":
				APIKey = parameters.GetProperty("apiKey").GetString();
				callbackObject = parameters.GetProperty("callbackObject").GetString();
				Deliver();
				break;
			case "push.setGCMSenderID":
				GCMSenderID = parameters.GetProperty("senderID").GetString();
				break;
			case "push.register":
				RegisteredForPush = true;
				break;
		}
		return "";
	}

	static void Deliver()
	{
		while (callbackObject != null && offers.Count > 0)
			Host.UnitySendMessage(callbackObject, "onRedeemAutomaticOffer", offers.Dequeue());
	}
}
