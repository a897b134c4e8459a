// Stand-in for the Prime31 Facebook plug-in for Android (FacebookAndroid, FacebookManager, the
// Facebook graph client): one stand-in account, Facebook.Me, with the friends a host or test puts
// in Facebook.Friends. After init a login opens its session at once; graph requests answer at once
// for "me", "me/friends" and "{id}/picture?redirect=false". The share dialog shows nothing, is
// kept in FacebookAndroid.LastShareDialog and reports the share done.
using System;
using System.Collections.Generic;
using Prime31;

public enum FacebookSessionLoginBehavior
{
	SSO_WITH_FALLBACK,
}

public static class FacebookAndroid
{
	static bool initialized;

	internal static bool SessionOpen { get; private set; }

	/// <summary>The parameters of the last share dialog shown, or null.</summary>
	public static Dictionary<string, object> LastShareDialog { get; private set; }

	/// <summary>Also routes the graph's picture addresses to the stand-in, which serves them blank.</summary>
	public static void init(bool printKeyHash)
	{
		initialized = true;
		UnityEngine.Host.RouteWeb("graph.facebook.com", url => new byte[0]);
	}

	public static void setSessionLoginBehavior(FacebookSessionLoginBehavior loginBehavior)
	{
	}

	/// <summary>Opens the stand-in account's session (sessionOpenedEvent); before init the login fails (loginFailedEvent).</summary>
	public static void loginWithReadPermissions(string[] permissions)
	{
		if (!initialized)
		{
			FacebookManager.LoginFailed(new P31Error { message = "Facebook is not initialized" });
			return;
		}
		SessionOpen = true;
		FacebookManager.SessionOpened();
	}

	/// <summary>The stand-in account shares at once: shareSucceededEvent.</summary>
	public static void showFacebookShareDialog(Dictionary<string, object> parameters)
	{
		LastShareDialog = parameters;
		FacebookManager.ShareSucceeded();
	}

	/// <summary>Not initialized, no session, no share, the default account without friends, no subscribers.</summary>
	public static void Reset()
	{
		initialized = false;
		SessionOpen = false;
		LastShareDialog = null;
		Facebook.ResetAccounts();
		FacebookManager.Clear();
	}
}

public static class FacebookManager
{
	public static event Action sessionOpenedEvent;
	public static event Action<P31Error> loginFailedEvent;
	public static event Action shareSucceededEvent;

	internal static void SessionOpened()
	{
		if (sessionOpenedEvent != null)
			sessionOpenedEvent();
	}

	internal static void ShareSucceeded()
	{
		if (shareSucceededEvent != null)
			shareSucceededEvent();
	}

	internal static void LoginFailed(P31Error error)
	{
		if (loginFailedEvent != null)
			loginFailedEvent(error);
	}

	internal static void Clear()
	{
		sessionOpenedEvent = null;
		loginFailedEvent = null;
		shareSucceededEvent = null;
	}
}

public class Facebook
{
	/// <summary>A stand-in account as the graph reports it.</summary>
	public class User
	{
		public string id;
		public string firstName;
		public string lastName;

		public User(string id, string firstName, string lastName)
		{
			this.id = id;
			this.firstName = firstName;
			this.lastName = lastName;
		}

		internal Dictionary<string, object> ToGraph()
		{
			var user = new Dictionary<string, object>();
			user["id"] = id;
			user["name"] = firstName + " " + lastName;
			user["first_name"] = firstName;
			user["last_name"] = lastName;
			return user;
		}
	}

	/// <summary>The signed-in account.</summary>
	public static User Me = StandInUser();

	/// <summary>Its friends, as "me/friends" answers them.</summary>
	public static readonly List<User> Friends = new List<User>();

	static User StandInUser()
	{
		return new User("100000000000001", "Stand", "In");
	}

	internal static void ResetAccounts()
	{
		Me = StandInUser();
		Friends.Clear();
	}

	public static Facebook instance { get; } = new Facebook();

	Facebook()
	{
	}

	public void graphRequest(string path, Action<string, object> completionHandler)
	{
		graphRequest(path, HTTPVerb.GET, completionHandler);
	}

	/// <summary>
	/// Calls completionHandler at once with (null, the answer) as Dictionary&lt;string, object&gt; and
	/// List&lt;object&gt;, or with (an error, null) without a session or for a path not known here.
	/// </summary>
	public void graphRequest(string path, HTTPVerb verb, Action<string, object> completionHandler)
	{
		string[] parts = path.TrimStart('/').Split('?');
		string[] segments = parts[0].Split('/');
		object answer = null;
		if (!FacebookAndroid.SessionOpen)
		{
			completionHandler("No open session", null);
			return;
		}
		if (parts[0] == "me")
		{
			answer = Me.ToGraph();
		}
		else if (parts[0] == "me/friends")
		{
			var friends = new List<object>();
			foreach (User friend in Friends)
				friends.Add(friend.ToGraph());
			var page = new Dictionary<string, object>();
			page["data"] = friends;
			answer = page;
		}
		else if (segments.Length == 2 && segments[1] == "picture")
		{
			var picture = new Dictionary<string, object>();
			picture["url"] = "https://graph.facebook.com/" + segments[0] + "/picture";
			var page = new Dictionary<string, object>();
			page["data"] = picture;
			answer = page;
		}
		if (answer == null)
			completionHandler("Unknown graph path: " + path, null);
		else
			completionHandler(null, answer);
	}
}
