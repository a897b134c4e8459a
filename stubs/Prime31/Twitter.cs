// Stand-in for the Prime31 Twitter plug-in for Android (TwitterAndroid, TwitterManager): one
// stand-in account. After init the login dialog signs it in at once; a status update or a request
// made while signed in succeeds at once through requestDidFinishEvent.
using System;
using System.Collections.Generic;

public static class TwitterAndroid
{
	static bool initialized;
	static bool loggedIn;

	public static void init(string consumerKey, string consumerSecret, string callbackUrlScheme)
	{
		initialized = true;
	}

	public static bool isLoggedIn()
	{
		return loggedIn;
	}

	/// <summary>Signs the stand-in account in, once init has been called.</summary>
	public static void showLoginDialog(bool useExternalBrowserForAuthentication)
	{
		if (initialized)
			loggedIn = true;
	}

	/// <summary>The posted tweet ({"text": status}) goes to requestDidFinishEvent.</summary>
	public static void postStatusUpdate(string status)
	{
		if (!loggedIn)
			return;
		var tweet = new Dictionary<string, object>();
		tweet["text"] = status;
		TwitterManager.FinishRequest(tweet);
	}

	/// <summary>The answer echoes the request's parameters and goes to requestDidFinishEvent.</summary>
	public static void performRequest(string methodType, string path, Dictionary<string, string> parameters)
	{
		if (!loggedIn)
			return;
		var answer = new Dictionary<string, object>();
		if (parameters != null)
			foreach (KeyValuePair<string, string> parameter in parameters)
				answer[parameter.Key] = parameter.Value;
		TwitterManager.FinishRequest(answer);
	}

	/// <summary>Not initialized, signed out, no subscribers.</summary>
	public static void Reset()
	{
		initialized = false;
		loggedIn = false;
		TwitterManager.Clear();
	}
}

public static class TwitterManager
{
	public static event Action<object> requestDidFinishEvent;

	/// <summary>Never raised: Android has no tweet sheet.</summary>
	public static event Action<bool> tweetSheetCompletedEvent
	{
		add { }
		remove { }
	}

	internal static void FinishRequest(object result)
	{
		if (requestDidFinishEvent != null)
			requestDidFinishEvent(result);
	}

	internal static void Clear()
	{
		requestDidFinishEvent = null;
	}
}
