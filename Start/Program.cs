// The start: does the engine's part and no more. It registers the builders of the levels (the
// objects each scene holds, wired as the editor would), loads level 0, runs frames and prints
// what the game shows. Prefs persist between runs in the file PlayerPrefs uses.
using System;
using UnityEngine;

static class Program
{
	static int Main()
	{
		Host.EchoLog = Environment.GetEnvironmentVariable("GAME_LOG") == "1";
		Host.RegisterLevel(0, BuildPreLoader);
		Host.RegisterLevel(1, BuildMenu);

		Host.LoadLevel(0);
		if (!Host.RunUntil(() => Application.loadedLevel == 1, 10))
		{
			Console.WriteLine("The menu (level 1) did not load.");
			return 1;
		}
		Console.WriteLine("Level 0 (PreLoader) loaded level 1 (menu) at frame " + Time.frameCount + ".");
		Host.Frames(5);

		GameObject moneyLabel = GameObject.FindGameObjectWithTag("GetMoney");
		Console.WriteLine("Money: " + PlayerManager.GetMoney() + " (label \"" + moneyLabel.guiText.text + "\")");
		Console.WriteLine("Settings: control " + GameManager.GetControlMode()
			+ ", gyro sensitivity " + GameManager.GetGyroscopeSensitivity()
			+ ", touch sensitivity " + GameManager.GetTouchSensitivity()
			+ ", language " + GameManager.GetSelectedSystemLanguage()
			+ ", music " + OnOff(GameManager.IsMusicActive())
			+ ", sound fx " + OnOff(GameManager.IsSoundFxActive())
			+ ", vocals " + OnOff(GameManager.IsVocalsActive()));
		Console.WriteLine("App opens: OpenningCounter " + GameManager.openningCounter
			+ ", PlayerApplicationOpenCount " + GameManager.GetPlayerApplicationOpenCount());
		Console.WriteLine("Distance record: " + GameManager.GetDistanceRecord() + " m");

		Host.Quit();
		Console.WriteLine("Quit; prefs saved to " + Host.PrefsPath);
		foreach (string error in Host.Errors)
			Console.WriteLine("error: " + error);
		return Host.Errors.Count == 0 ? 0 : 1;
	}

	static string OnOff(bool on)
	{
		return on ? "on" : "off";
	}

	// Scene 0: the boot scene with the PreLoader.
	static void BuildPreLoader()
	{
		var preLoader = new GameObject("PreLoader").AddComponent<PreLoader>();
		preLoader.splashScreen = new GameObject("Splash").AddComponent<GUITexture>();
	}

	// Scene 1: the menu with GameManager (splash and starting menu), PlayerManager and the money label.
	static void BuildMenu()
	{
		var gameManager = new GameObject("GameManager").AddComponent<GameManager>();
		gameManager.splashScreen = new GameObject("SplashScreen");
		gameManager.startingMenu = new GameObject("StartingMenu");
		gameManager.startingMenu.SetActive(false);

		new GameObject("PlayerManager").AddComponent<PlayerManager>();

		var moneyLabel = new GameObject("Money");
		moneyLabel.tag = "GetMoney";
		moneyLabel.AddComponent<GUIText>();
		moneyLabel.AddComponent<GetMoney>();
	}
}
