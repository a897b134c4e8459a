using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine and the game keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test from a clean engine and fresh game statics, as a new run of the app.</summary>
static class Fixture
{
	/// <summary>
	/// A clean engine (an empty prefs file of its own, or the given one read back as after a
	/// restart) and the game's static state back to its first values.
	/// </summary>
	public static void Restart(string prefsPath = null)
	{
		Host.Reset(prefsPath);
		foreach (Type type in typeof(GameManager).Assembly.GetTypes())
			if (!type.ContainsGenericParameters)
				ResetStatics(type);
		AdMobAndroid.Reset();
		TwitterAndroid.Reset();
		FacebookAndroid.Reset();
		UnityEngine.Advertisements.Advertisement.Reset();
		Social.Reset();
		Everyplay.Reset();
		InAppBilling.Reset();
		Parse.ParseCloud.Reset();
		// What is on the device and reachable from it: Batch's native SDK and the time API.
		BatchUnityBridge.Register();
		TimeZoneDb.Register();
	}

	static readonly Dictionary<FieldInfo, object> firstValues = new Dictionary<FieldInfo, object>();

	// The first call notes the type's static fields; every call puts those values back.
	static void ResetStatics(Type type)
	{
		foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (field.IsLiteral || field.IsInitOnly)
				continue;
			if (!firstValues.ContainsKey(field))
				firstValues[field] = Copy(field.GetValue(null));
			field.SetValue(null, Copy(firstValues[field]));
		}
	}

	// Arrays and collections are copied, so one changed in place is put back as it first was.
	static object Copy(object value)
	{
		Array array = value as Array;
		if (array != null)
			return array.Clone();
		if (value is ICollection)
			return Activator.CreateInstance(value.GetType(), value);
		return value;
	}

	/// <summary>The menu scene's managers, built as level 1 holds them.</summary>
	public static GameManager BuildMenu(out GameObject splash, out GameObject startingMenu)
	{
		GameManager gameManager = null;
		GameObject splashScreen = null, menu = null;
		Host.Build(() => {
			gameManager = new GameObject("GameManager").AddComponent<GameManager>();
			gameManager.splashScreen = splashScreen = new GameObject("SplashScreen");
			gameManager.startingMenu = menu = new GameObject("StartingMenu");
			menu.SetActive(false);
			new GameObject("PlayerManager").AddComponent<PlayerManager>();
		});
		splash = splashScreen;
		startingMenu = menu;
		return gameManager;
	}

	/// <summary>A new object under parent (at the root when parent is null), active or not.</summary>
	public static GameObject Child(GameObject parent, string name, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject go = Child(parent, name);
		go.transform.localPosition = localPosition;
		return go;
	}

	public static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", was " + actual);
	}

	public static T Add<T>() where T : Component
	{
		T component = null;
		Host.Build(() => component = new GameObject(typeof(T).Name).AddComponent<T>());
		return component;
	}
}
