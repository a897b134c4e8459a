// The start: does the engine's part and no more. It registers the builders of the levels (the
// objects each scene holds, wired as the editor would), loads level 0, runs frames and prints
// what the game shows. Prefs persist between runs in the file PlayerPrefs uses.
using System;
using UnityEngine;

static partial class Program
{
	/// <summary>
	/// Main runs the whole session as one sequence: it loads level 0, waits for the menu, prints
	/// the menu's state, visits the shop and the online parts, walks the menus to the start button,
	/// waits for the race, drives it and quits. It returns 1 as soon as level 1 or level 2 fails to
	/// load in its frame budget; otherwise it returns 0 only if Host.Errors is empty.
	/// </summary>
	static int Main()
	{
		// Only the exact value "1" turns the echo on; an unset variable or any other value leaves
		// it off.
		Host.EchoLog = Environment.GetEnvironmentVariable("GAME_LOG") == "1";
		// Levels 1 and 2 are registered here but never loaded by Main itself: level 0's PreLoader
		// moves on to level 1, and the garage's loading screen moves on to level 2.
		Host.RegisterLevel(0, BuildPreLoader);
		Host.RegisterLevel(1, BuildMenu);
		Host.RegisterLevel(2, RaceLevel.Build);
		// What is on the device and reachable from it: Batch's native SDK and the time API.
		BatchUnityBridge.Register();
		TimeZoneDb.Register();

		Host.LoadLevel(0);
		// RunUntil reports whether the condition held within 10 frames; on false Main returns at
		// once, skipping Quit and the error listing.
		if (!Host.RunUntil(() => Application.loadedLevel == 1, 10))
		{
			Console.WriteLine("The menu (level 1) did not load.");
			return 1;
		}
		Console.WriteLine("Level 0 (PreLoader) loaded level 1 (menu) at frame " + Time.frameCount + ".");
		Host.Frames(5);

		// The label found is the "Money" object that BuildMenu tags "GetMoney"; its text is
		// printed beside PlayerManager's figure so the two can be compared.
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

		VisitShop();
		// VisitOnline works through the tournament and batchManager fields and the menuRoots list,
		// all filled when level 1 was built.
		VisitOnline();

		// The player's way from the main menu to the start button.
		Host.Frames(50);
		Console.WriteLine("Main menu " + Shown("MainMenu") + ", footer menu: " + ShownFooter());
		// The card is named with a 1-based number, but its TrackSelectEnable has a 0-based
		// driverIndex, so "Driver1" picks driver 0.
		Host.Click(Find("Driver1"));
		Console.WriteLine("Tap on driver card 1: selected driver " + GameManager.getSelectedDriver()
			+ ", main menu " + Shown("MainMenu") + ", track selection " + Shown("TrackSelection"));
		// The waits here are fixed frame counts, not conditions; nothing checks that the track
		// menu has finished appearing before the tap.
		Host.Frames(60);
		// Track0's ScrollTriggerOnClickTrack enables its hidden SelectTrack0 child, and that
		// child's MissileSelectionMenuButton points at the garage.
		Host.Click(Find("Track0"));
		Console.WriteLine("Tap on track 0: selected track " + GameManager.getSelectedTrack()
			+ ", track selection " + Shown("TrackSelection") + ", garage " + Shown("Garage")
			+ ", footer menu: " + ShownFooter());
		// The result is not checked: if 100 frames pass first, the next line simply reports the
		// start button as hidden.
		Host.RunUntil(() => Find("StartButton").activeInHierarchy, 100);
		Console.WriteLine("Garage intro done at frame " + Time.frameCount + ": start button " + Shown("StartButton")
			+ ", selected jetpack " + GameManager.getSelectedMissile() + ", footer menu: " + ShownFooter());

		// The start button shows the loading screen, which loads the race (level 2).
		GameObject startButton = Find("StartButton");
		// The trigger object is the inactive "Loading" child made by BuildGarage, which holds the
		// loader and the tip text; it is taken before the tap so its state can be read right
		// after.
		GameObject loading = startButton.GetComponent<ButtonControlGUI>().triggerObject;
		Host.Click(startButton);
		Console.WriteLine("Tap on the start button: loading screen " + (loading.activeInHierarchy ? "shown" : "hidden")
			+ ", tip \"" + loading.guiText.text + "\"");
		if (!Host.RunUntil(() => Application.loadedLevel == 2, 100))
		{
			Console.WriteLine("The race (level 2) did not load.");
			return 1;
		}
		// The selected driver indexes the five minibuses RaceLevel builds, so it must be 0 to 4;
		// after the tap on Driver1 that gives Dolmus0.
		Console.WriteLine("Level 2 (race) loaded at frame " + Time.frameCount + ": minibus " + RaceLevel.Dolmuses.dolmusList[GameManager.getSelectedDriver()].name
			+ ", money " + PlayerManager.GetMoney());
		Race();
		// The score is read only after the race, so it shows what the restart screen sent for the
		// current week.
		PrintTournamentScore();

		Host.Quit();
		Console.WriteLine("Quit; prefs saved to " + Host.PrefsPath);
		foreach (string error in Host.Errors)
			Console.WriteLine("error: " + error);
		return Host.Errors.Count == 0 ? 0 : 1;
	}

	// The race in tilt mode, the default control mode (no finger on the screen: the minibus speeds
	// up by itself): the phone is held level, tilted right, level, left (the minibus passes close
	// by a car), level, a little left again (into the next one) and level. The start prints what
	// the game shows every 100 frames, and each swear bubble over a passed or hit car, the crash,
	// the popup and the restart screen as they come.
	const int RaceFrames = 860;

	static void Race()
	{
		// tilt and until are parallel arrays: tilt[k] holds for frames after until[k-1] up to
		// until[k]. For example, frames 261-294 get -0.06 and frame 295 returns to 0. The last
		// limit equals RaceFrames, so step never runs past the end.
		float[] tilt = { 0f, 0.06f, 0f, -0.06f, 0f, -0.06f, 0f };
		int[] until = { 100, 160, 260, 294, 420, 430, RaceFrames };
		int step = 0;
		// calm holds the vehicles with no bubble in the previous frame. A bubble is printed only
		// on the frame it appears over such a vehicle, so a lasting bubble prints once, and a
		// newly pooled car with a leftover bubble (absent from calm) prints nothing.
		var calm = new System.Collections.Generic.HashSet<SelfDrive>();
		bool crashSeen = false, popUpSeen = false, restartSeen = false;
		for (int frame = 1; frame <= RaceFrames; frame++)
		{
			while (frame > until[step])
				step++;
			// Only x is tilted, and it is set before Frame so that this frame's update reads it.
			Host.Acceleration = new Vector3(tilt[step], 0f, 0f);
			Host.Frame();
			// The instance is fetched after each frame rather than once, so the current minibus is
			// always the one read.
			SimpleCarController car = SimpleCarController.instance;
			// A driver who starts swearing on the road (a car back from the pool may still wear
			// its last bubble: that one is not news).
			var nowCalm = new System.Collections.Generic.HashSet<SelfDrive>();
			foreach (SelfDrive vehicle in Traffic())
			{
				if (!vehicle.swear.gameObject.activeSelf)
					nowCalm.Add(vehicle);
				else if (calm.Contains(vehicle))
					Console.WriteLine("  frame " + Time.frameCount + ": swear bubble over " + vehicle.name + " in lane " + vehicle.wayLine
						+ (vehicle.crashed ? " (crashed)" : " (passed close)"));
			}
			// Replacing the set each frame drops vehicles that have left the road.
			calm = nowCalm;
			// Each of the three flags lets its event print only once, however many frames the
			// state lasts.
			if (car.crashed && !crashSeen)
			{
				crashSeen = true;
				// A timeout also counts as crashed here; isTimeOut is what tells the two apart.
				Console.WriteLine("  frame " + Time.frameCount + ": the minibus " + (car.isTimeOut ? "ran out of time" : "crashed")
					+ " at " + RaceLevel.DistanceLabel.text + ", speed " + RaceLevel.SpeedLabel.text);
			}
			if (RaceLevel.PopUp.activeSelf && !popUpSeen)
			{
				popUpSeen = true;
				Console.WriteLine("  frame " + Time.frameCount + ": the crash popup is up: continue screen " + Shown(RaceLevel.ContinueScreen)
					+ ", continue cost \"" + RaceLevel.ContinueCostLabel.text + "\"");
			}
			if (RaceLevel.RestartScreen.activeSelf && !restartSeen)
			{
				restartSeen = true;
				Console.WriteLine("  frame " + Time.frameCount + ": the continue offer lapsed: restart screen " + Shown(RaceLevel.RestartScreen)
					+ ", continue screen " + Shown(RaceLevel.ContinueScreen) + ", total distance \"" + RaceLevel.TotalDistanceLabel.text + "\"");
			}
			// frame counts race frames only, while the printed Time.frameCount also includes the
			// menu's frames.
			if (frame % 100 == 0)
				Console.WriteLine("  frame " + Time.frameCount + ": " + RaceStatus());
		}
		SimpleCarController minibus = SimpleCarController.instance;
		// isTimeOut is tested before crashed, so a timed-out minibus reads "timed out" rather than
		// "crashed".
		Console.WriteLine("After " + RaceFrames + " race frames: minibus " + (minibus.isTimeOut ? "timed out" : minibus.crashed ? "crashed" : "still driving")
			+ (minibus.crashed ? ", popup " + Shown(RaceLevel.PopUp) : "")
			+ "; money " + PlayerManager.GetMoney() + ", coins cashed in " + GameManager.getTotalCoin()
			+ ", distance record " + GameManager.GetDistanceRecord() + " m");
	}

	// The traffic on the road: the active vehicles that drive themselves.
	static System.Collections.Generic.List<SelfDrive> Traffic()
	{
		var traffic = new System.Collections.Generic.List<SelfDrive>();
		// The EDS police car is built by the same BuildVehicle with the "Vehicle" tag and a
		// SelfDrive, so it counts as traffic whenever it is active.
		foreach (GameObject vehicle in GameObject.FindGameObjectsWithTag("Vehicle"))
			if (vehicle.GetComponent<SelfDrive>() != null)
				traffic.Add(vehicle.GetComponent<SelfDrive>());
		return traffic;
	}

	static string RaceStatus()
	{
		SimpleCarController car = SimpleCarController.instance;
		// Trailing NUL characters are cut from the timer text before it is printed.
		return "speed \"" + RaceLevel.SpeedLabel.text + "\", distance \"" + RaceLevel.DistanceLabel.text
			+ "\", time \"" + RaceLevel.TimerLabel.text.TrimEnd('\0') + "\", coins held " + RaceLevel.Passengers.NumOfCoins()
			+ ", money \"" + RaceLevel.MoneyLabel.text + "\", traffic " + Traffic().Count
			+ ", minibus x " + car.transform.position.x.ToString("0.0")
			+ (car.crashed ? (car.isTimeOut ? ", timed out" : ", crashed") : "");
	}

	static string Shown(GameObject go)
	{
		return go.activeInHierarchy ? "shown" : "hidden";
	}

	static string OnOff(bool on)
	{
		return on ? "on" : "off";
	}

	/// <summary>
	/// Only the menu roots are searched, so race objects are never found. The first root that
	/// contains the name wins, which matters for repeated names such as "BuyPanel". The result is
	/// null when no root matches.
	/// </summary>
	static GameObject Find(string name)
	{
		foreach (GameObject root in menuRoots)
			if (Find(root, name) != null)
				return Find(root, name);
		return null;
	}

	static GameObject Find(GameObject root, string name)
	{
		// The search includes the root itself and inactive children, because hidden screens must
		// be found too.
		foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
			if (t.name == name)
				return t.gameObject;
		return null;
	}

	static string Shown(string name)
	{
		// An unknown name makes Find return null, and this line then throws a
		// NullReferenceException.
		return Find(name).activeInHierarchy ? "shown" : "hidden";
	}

	static string ShownFooter()
	{
		FooterScript footer = Find("Footer").GetComponent<FooterScript>();
		// The menus are checked in array order (main, track, garage), and only the first active
		// one is reported.
		foreach (GameObject menu in footer.footerMenus)
			if (menu.activeSelf)
				return menu.name + " (bar scale " + footer.transform.localScale.x + ")";
		return "none";
	}

	/// <summary>
	/// The list is cleared at the top of BuildMenuScreens; BuildMenu then adds the online roots, so
	/// BuildOnline must run after it or its roots would be lost.
	/// </summary>
	static readonly System.Collections.Generic.List<GameObject> menuRoots = new System.Collections.Generic.List<GameObject>();

	static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		// Passing false keeps the child's local position at zero under its parent.
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static T Add<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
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
		// The starting menu begins hidden.
		gameManager.startingMenu.SetActive(false);

		new GameObject("PlayerManager").AddComponent<PlayerManager>();

		var moneyLabel = new GameObject("Money");
		moneyLabel.tag = "GetMoney";
		moneyLabel.AddComponent<GUIText>();
		moneyLabel.AddComponent<GetMoney>();

		BuildMenuScreens();
		menuRoots.AddRange(BuildOnline());
	}

	// The footer, the main menu with the driver cards, track selection and the garage with the
	// start button, wired as the menu scene wires them.
	static void BuildMenuScreens()
	{
		// Clearing first stops a rebuild of level 1 from leaving stale roots from the previous
		// build in Find's search.
		menuRoots.Clear();
		var camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		var sounds = new GameObject("MenuSounds");
		sounds.AddComponent<AudioSource>();
		sounds.AddComponent<MenuSounds>().clips = new[] { new AudioClip(), new AudioClip(), new AudioClip() };

		var footerObject = new GameObject("Footer");
		var footer = footerObject.AddComponent<FooterScript>();
		// The order matters: BuildGarage takes index 2, the garage footer.
		footer.footerMenus = new[] { Child(footerObject, "MainFooter"), Child(footerObject, "TrackFooter"), Child(footerObject, "GarageFooter") };
		footer.garageScale = new Vector3(0.8f, 0.8f, 1f);

		var mainMenu = new GameObject("MainMenu");
		var menuScript = mainMenu.AddComponent<MenuScript>();
		menuScript.footerScript = footer;
		menuScript.carIntro = Add<CarIntro>(mainMenu, "Cars");
		menuScript.carIntro.cars = new[] { Child(mainMenu, "MenuCar") };

		var trackMenu = new GameObject("TrackSelection");
		var trackSelection = trackMenu.AddComponent<TrackSelection>();
		var avatar = Add<DriverAvatarAnim>(trackMenu, "DriverAvatar");
		var back = Add<MainMenuSelection>(trackMenu, "Back");
		back.mainMenu = mainMenu;
		back.trackSelectionMenu = trackMenu;
		back.menuScript = menuScript;
		back.trackSelection = trackSelection;
		back.driverAnim = avatar;
		back.delay = 1f;

		for (int i = 1; i <= 5; i++)
		{
			// Each card gets two indices: TrackSelectEnable is 0-based and
			// ScrollTriggerOnClickDriver is 1-based. For example, Driver3 gets 2 and 3.
			var card = Child(mainMenu, "Driver" + i);
			card.AddComponent<BoxCollider>();
			var select = card.AddComponent<TrackSelectEnable>();
			select.driverIndex = i - 1;
			select.menuScript = menuScript;
			select.trackSelectionMenu = trackMenu;
			var trigger = card.AddComponent<ScrollTriggerOnClickDriver>();
			trigger.DriverIndex = i;
			trigger.TriggerScript = select;
			trigger.BuyPanel = Child(card, "BuyPanel");
			trigger.BuyPanel.SetActive(false);
		}

		// The garage is built before the track buttons because each track's
		// MissileSelectionMenuButton holds a reference to it.
		var garage = BuildGarage(footer);
		var selectedTrack = Add<SelectedTexture>(trackMenu, "SelectedTrack");
		selectedTrack.gameObject.AddComponent<BoxCollider>();
		selectedTrack.renderer = selectedTrack.gameObject.AddComponent<SpriteRenderer>();
		selectedTrack.sprites = new[] { new Sprite(), new Sprite(), new Sprite() };
		for (int t = 0; t < 3; t++)
		{
			var button = Child(trackMenu, "Track" + t);
			button.AddComponent<BoxCollider>();
			var trigger = button.AddComponent<ScrollTriggerOnClickTrack>();
			trigger.TrackIndex = t;
			var select = Add<MissileSelectionMenuButton>(button, "SelectTrack" + t);
			select.id = t;
			select.selectedTrack = selectedTrack;
			select.trackSelection = trackSelection;
			select.trackAnim = avatar;
			select.missileSelectionMenu = garage;
			// The select object stays hidden until the track's trigger enables it as its
			// ObjectToEnable.
			select.gameObject.SetActive(false);
			trigger.ObjectToEnable = select.gameObject;
			trigger.BuyPanel = Child(button, "BuyPanel");
			trigger.BuyPanel.SetActive(false);
		}
		// Track 0 is always open: its card saves it so.
		var track0 = Find(trackMenu, "Track0").AddComponent<LockedTrack0>();
		track0.guiBGUnlocked = Add<SpriteRenderer>(track0.gameObject, "Unlocked");
		track0.onTheTabela = Add<LogoAnimation>(track0.gameObject, "Logo");
		// The track menu is hidden only after wiring; Find can still reach its children because it
		// searches inactive objects.
		trackMenu.SetActive(false);
		menuRoots.AddRange(new[] { footerObject, mainMenu, trackMenu, garage, BuildShop(mainMenu) });
	}

	// The jetpack (missile) selection menu with the garage intro and the start button.
	static GameObject BuildGarage(FooterScript footer)
	{
		var garage = new GameObject("Garage");
		var menu = garage.AddComponent<MissileSelectionMenu>();
		menu.missiles = Child(garage, "Jetpacks");
		menu.repairer = Child(garage, "Repairer");
		menu.dolmusPanel = Child(garage, "DolmusPanel");
		menu.background = Child(garage, "Background");
		// The garage takes footerMenus[2], the garage footer.
		menu.footerMenu = footer.footerMenus[2];
		menu.footerScript = footer;
		menu.time = 1.5f;
		menu.killTime = 1.5f;
		menu.jetpackIntro = menu.missiles.AddComponent<JetpackIntro>();
		menu.jetpackIntro.time = 0.5f;
		menu.menuIntroSound = garage.AddComponent<AudioSource>();
		// All three intro sound fields share one AudioSource, so starting one of them restarts
		// that same source.
		menu.missileIntroSound = menu.menuIntroSound;
		menu.jetPackSound = menu.menuIntroSound;

		var intro = garage.AddComponent<GarageMenuIntro>();
		intro.vehicle = Child(garage, "Vehicle");
		intro.usta = Child(garage, "Usta");
		intro.footerScript = footer;
		intro.avatarDriverCollider = intro.vehicle.AddComponent<BoxCollider>();
		intro.avatarTabelaCollider = intro.usta.AddComponent<BoxCollider>();
		intro.gameStartButton = Child(garage, "StartButton");
		var startButton = intro.gameStartButton.AddComponent<ButtonControlGUI>();
		startButton.renderer = intro.gameStartButton.AddComponent<SpriteRenderer>();
		// The loading screen is the start button's trigger object; it stays inactive until the
		// tap.
		startButton.triggerObject = Child(garage, "Loading");
		startButton.triggerObject.AddComponent<LoaderScreenLoader>().engine = startButton.triggerObject.AddComponent<AudioSource>();
		startButton.triggerObject.AddComponent<PreloaderTextChanger>().preLoaderText = startButton.triggerObject.AddComponent<GUIText>();
		startButton.triggerObject.SetActive(false);
		// The garage begins hidden.
		garage.SetActive(false);
		return garage;
	}
}
