// Level 2, the race scene, built as the editor wires it for the race scripts: one minibus per
// driver (only the selected one is shown), the road (four parts with their waypoint grids, borders
// and coin slots) with its generator, traffic, the roadside police and cone groups, the
// checkpoint, the passenger coins, the chase camera, the HUD, the pause menu, the crash popup and
// the sounds. Only what the scripts read, with their public fields set. Host.LoadLevel runs Build
// inside a scene load, so nothing wakes before it is all in place; objects wake in the order they
// are made here.
using System.Collections.Generic;
using UnityEngine;

public static class RaceLevel
{
	// SelfDrive tells the minibus by its root's layer (dolmusLayer); the GUI buttons are on 10.
	const int DolmusLayer = 9;
	const int GuiLayer = 10;
	const int DriverCount = 5;
	const int CoinCount = 14;
	const float PartLength = 120f;
	const int WaypointsPerLane = 5;
	const float VehicleY = 0.78f;
	// Lane centres by lane index (the waypoint grid's row digit - 1): 0-2 oncoming (x < 0), 4-6
	// ahead, 3 and 7 the bus lanes along the edges, where the police and cones stand too.
	static readonly float[] LaneX = { -2f, -6f, -10f, -11.5f, 2f, 6f, 10f, 11.5f };

	// What the start reads back.
	public static DolmusSelection Dolmuses;
	public static GUIText SpeedLabel;
	public static GUIText DistanceLabel;
	public static GUIText TimerLabel;
	public static GUIText MoneyLabel;
	public static PassangerController Passengers;
	public static GameObject PopUp;
	public static GameObject ContinueScreen;
	public static GUIText ContinueCostLabel;
	public static GameObject RestartScreen;
	public static GUIText TotalDistanceLabel;

	// Shared by the minibuses, which are built after them.
	static GameObject hud;
	static MusicController music;
	static EDSController eds;
	static CheckpointController checkpoint;
	static CoinSource coinSource;
	static GameObject pauseMenu;
	static Camera guiCamera;
	static GameObject brakeMarker;
	static GameObject nosMarker;
	static SkidmarkCS skidmarks;
	static Transform frictionParticle;
	static GameObject hornWave;

	// The wake order matters where one script's Awake or OnEnable uses another's: DolmusSelection
	// hides the other minibuses before they wake; the coin source fills its pool before the coin
	// slots borrow from it (so the first parts carry coins); the road generator lays out its parts
	// before the traffic manager reads them.
	public static void Build()
	{
		new GameObject("ContinueCostManager").AddComponent<ContinueCostManager>();
		BuildSounds();
		eds = new GameObject("EDS").AddComponent<EDSController>();
		Dolmuses = new GameObject("DolmusSelection").AddComponent<DolmusSelection>();
		BuildHud();
		eds.passengerController = Passengers;
		BuildCheckpoint();
		BuildCoins();
		BuildPauseMenu();
		BuildPopUp();
		BuildEffects();

		Dolmuses.dolmusList = new GameObject[DriverCount];
		for (int i = 0; i < DriverCount; i++)
			Dolmuses.dolmusList[i] = BuildDolmus(i);

		RoadGenerator road = BuildRoad();
		BuildTraffic(road);
		BuildCamera();
	}

	// Helpers: a child object, a component on a new child, a sound, a label, a box.

	static GameObject Node(GameObject parent, string name, Vector3 localPosition)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = localPosition;
		return go;
	}

	static GameObject Node(GameObject parent, string name)
	{
		return Node(parent, name, Vector3.zero);
	}

	static T Add<T>(GameObject parent, string name) where T : Component
	{
		return Node(parent, name).AddComponent<T>();
	}

	static AudioSource Sound(GameObject parent, string name)
	{
		var source = Add<AudioSource>(parent, name);
		source.clip = Clip(name);
		return source;
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	static AudioClip[] Clips(string name, int count)
	{
		var clips = new AudioClip[count];
		for (int i = 0; i < count; i++)
			clips[i] = Clip(name + i);
		return clips;
	}

	static GUIText Label(GameObject parent, string name, string text)
	{
		var label = Add<GUIText>(parent, name);
		label.text = text;
		return label;
	}

	static Renderer Shape(GameObject go, string material)
	{
		var renderer = go.AddComponent<Renderer>();
		renderer.sharedMaterial = new Material { name = material };
		return renderer;
	}

	static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
	{
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static GameObject Inactive(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	// The sound singletons the race calls statically, the near-miss whooshes and the music.
	static void BuildSounds()
	{
		var sounds = new GameObject("Sounds");
		Sound(sounds, "Crash").gameObject.AddComponent<CrashSoundController>();
		Sound(sounds, "Kuka").gameObject.AddComponent<KukaSoundController>();
		var horns = Add<HornSoundController>(sounds, "Horns");
		horns.carHorn = Sound(horns.gameObject, "CarHorn");
		horns.otobusHorn = Sound(horns.gameObject, "OtobusHorn");
		// Sources named "Car..." are the car whooshes, the others the bus ones; two of each.
		var nearMiss = Add<NearMissSoundController>(sounds, "NearMiss");
		foreach (string name in new[] { "CarNearMiss1", "CarNearMiss2", "OtobusNearMiss1", "OtobusNearMiss2" })
			Sound(nearMiss.gameObject, name);
		var hornPlayer = Add<HornSoundManager>(sounds, "HornSoundManager");
		hornPlayer.hornSounds = Clips("Horn", 14);
		hornPlayer.hornSoundsPlayer = hornPlayer.gameObject.AddComponent<AudioSource>();
		music = Add<MusicController>(sounds, "Music");
		music.music = music.gameObject.AddComponent<AudioSource>();
		music.music.clip = Clip("RaceMusic");
	}

	// The HUD, drawn by the GUI camera: speed, distance, money, the coin reserve with the
	// passengers' coin icons, the brake and nitro markers and the pause button (layer 10).
	static void BuildHud()
	{
		hud = new GameObject("GUI");
		hud.transform.position = new Vector3(0f, 1000f, 0f);
		guiCamera = Add<Camera>(hud, "GUICamera");
		guiCamera.orthographic = true;
		var pause = Node(hud, "Pause", new Vector3(8f, 4.5f, 5f));
		pause.layer = GuiLayer;
		Box(pause, new Vector3(2f, 1f, 1f), false);

		SpeedLabel = Label(hud, "Speedmeter", "0 KM/S");
		DistanceLabel = Label(hud, "TotalDistance", "0 M");
		brakeMarker = Node(hud, "BrakeMarker");
		brakeMarker.AddComponent<Renderer>().material = new Material { name = "Brake" };
		nosMarker = Node(hud, "NosMarker");
		nosMarker.AddComponent<Renderer>().material = new Material { name = "Nos" };

		var moneyHolder = Node(hud, "MoneyHolder", new Vector3(0f, 4f, 5f));
		MoneyLabel = Label(moneyHolder, "Money", "0");
		var money = MoneyLabel.gameObject.AddComponent<ReadMoneyFromPlayerPrefs>();
		var moneyIcon = Node(moneyHolder, "MoneyIcon");
		Shape(moneyIcon, "Money");
		var floatingMoney = Label(moneyHolder, "FloatingMoney", "");
		var edsMoney = Node(moneyHolder, "EdsMoney");

		var reserve = Node(hud, "CoinReserve", new Vector3(-6f, -3f, 5f));
		var checkpointText = Node(hud, "CheckpointText", new Vector3(-6f, -2f, 5f));
		Passengers = Add<PassangerController>(hud, "PassangerController");
		Passengers.coinList = new Transform[CoinCount];
		for (int i = 0; i < CoinCount; i++)
		{
			var icon = Node(reserve, "CoinIcon" + i);
			Shape(Node(icon, "Back"), "CoinIcon");
			Passengers.coinList[i] = Inactive(icon).transform;
		}
		Passengers.refPosition = new Vector3(0f, 0f, 0f);
		Passengers.refPositionUp = new Vector3(0f, 3f, 0f);
		Passengers.verticalMargin = 0.4f;
		Passengers.horizontalMargin = 0.4f;
		Passengers.flushingDuration = 2f;
		Passengers.coinRezerveDown = reserve.transform;
		Passengers.checkpointText = checkpointText.transform;
		Passengers.moneyHolder = moneyHolder.transform;
		Passengers.coinsRezerveDownY = -2f;
		Passengers.money = money;
		Passengers.moneyIcon = moneyIcon;
		Passengers.glowingMoney = new Material { name = "GlowingMoney" };
		Passengers.normalMoney = new Material { name = "Money" };
		Passengers.floatingMoney = floatingMoney.gameObject;
		Passengers.edsMoneyImage = edsMoney;
		var coinSound = Add<CoinSoundController>(hud, "CoinSounds");
		coinSound.firstCoinSound = Sound(coinSound.gameObject, "Coin1");
		coinSound.secondCoinSound = Sound(coinSound.gameObject, "Coin2");
		coinSound.flushSound = Sound(coinSound.gameObject, "Flush");
		coinSound.wasteSound = Sound(coinSound.gameObject, "Waste");
		Passengers.coinSound = coinSound;
	}

	// The countdown (timer label with its animation, banners, sound) and the checkpoint gate,
	// which the controller moves to z 840 and on.
	static void BuildCheckpoint()
	{
		checkpoint = Add<CheckpointController>(hud, "CheckpointController");
		TimerLabel = Label(hud, "Timer", "00 : 30 : 00");
		var animation = TimerLabel.gameObject.AddComponent<CheckpointCountAnimation>();
		animation.checkpointController = checkpoint;
		animation.criticTimer = Label(hud, "CriticTimer", "");
		Inactive(animation.criticTimer.gameObject);
		animation.checkPointSound = Sound(TimerLabel.gameObject, "Tick");
		checkpoint.timer = TimerLabel;
		checkpoint.passangerController = Passengers;
		checkpoint.checkpointUILeft = Node(hud, "CheckpointLeft");
		checkpoint.checkpointUIRight = Node(hud, "CheckpointRight");
		checkpoint.checkpointUITime = 2f;
		checkpoint.dolmusController = Dolmuses;
		checkpoint.checkpointSound = Sound(hud, "CheckpointSound");

		var gate = new GameObject("Checkpoint");
		gate.transform.position = new Vector3(0f, 1f, 840f);
		Box(gate, new Vector3(30f, 4f, 2f), true);
		var collision = gate.AddComponent<CheckpointCollision>();
		collision.dolmusSelector = Dolmuses;
		collision.checkPointController = checkpoint;
		checkpoint.nextCheckPoint = gate.transform;
	}

	// The road coins the slots borrow, one per coin icon, tinted by distance.
	static void BuildCoins()
	{
		coinSource = new GameObject("CoinSource").AddComponent<CoinSource>();
		coinSource.coinList = new Transform[CoinCount];
		var material = new Material { name = "Coin" };
		for (int i = 0; i < CoinCount; i++)
		{
			var coin = Node(coinSource.gameObject, "Coin" + i);
			coin.AddComponent<Renderer>().sharedMaterial = material;
			coin.AddComponent<ChangeCoinColor>();
			coinSource.coinList[i] = coin.transform;
		}
		Passengers.coinSource = coinSource;
	}

	// The pause menu, shown by the minibus; its resume object is a one-shot.
	static void BuildPauseMenu()
	{
		pauseMenu = Node(hud, "PauseMenu");
		Inactive(Add<ResumeGame>(pauseMenu, "Resume").gameObject);
		Inactive(pauseMenu);
	}

	// The crash popup: the continue screen (its cost) and, once the offer lapses, the restart
	// screen (total distance and record, restart); ContinueRace is the one-shot continue.
	static void BuildPopUp()
	{
		PopUp = Node(hud, "PopUp");
		var endGame = PopUp.AddComponent<EndGamePopUpScript>();
		ContinueScreen = Node(PopUp, "ContinueScreen");
		ContinueCostLabel = Label(ContinueScreen, "ContinueCost", "");
		ContinueCostLabel.gameObject.AddComponent<ContinueCost>();
		RestartScreen = Node(PopUp, "RestartScreen");
		var restart = RestartScreen.AddComponent<RestartScreen>();
		restart.continueScreen = ContinueScreen;
		restart.endGame = endGame;
		restart.motorStopSound = RestartScreen.AddComponent<AudioSource>();
		restart.musicController = music;
		restart.dolmusSelector = Dolmuses;
		TotalDistanceLabel = Label(RestartScreen, "TotalDistance", "");
		var total = TotalDistanceLabel.gameObject.AddComponent<TotalDistance>();
		total.isRecordLabel = true;
		total.newRecordLabel = Inactive(Node(RestartScreen, "NewRecord"));
		Inactive(Add<RestartGame>(RestartScreen, "Restart").gameObject);
		var continueRace = Add<ContinueRace>(PopUp, "ContinueRace");
		continueRace.dolmusSelector = Dolmuses;
		continueRace.money = MoneyLabel.GetComponent<ReadMoneyFromPlayerPrefs>();
		continueRace.endGame = endGame;
		endGame.continueScreen = Inactive(ContinueScreen);
		endGame.restartScreen = Inactive(RestartScreen);
		Inactive(continueRace.gameObject);
		Inactive(PopUp);
	}

	// Skid marks (a mesh), the friction sparks and the horn wave prefab.
	static void BuildEffects()
	{
		var marks = new GameObject("Skidmarks");
		marks.AddComponent<MeshFilter>().mesh = new Mesh();
		skidmarks = marks.AddComponent<SkidmarkCS>();
		skidmarks.maxMarks = 256;
		skidmarks.markWidth = 0.3f;
		skidmarks.groundOffset = 0.02f;
		skidmarks.minDistance = 0.1f;
		frictionParticle = new GameObject("FrictionParticle").AddComponent<ParticleSystem>().transform;

		hornWave = new GameObject("HornWave");
		hornWave.tag = "HornWave";
		hornWave.AddComponent<Rigidbody>();
		Box(hornWave, new Vector3(6f, 2f, 4f), true);
		Host.Prefab(hornWave);
	}

	// A driver's minibus: the rigidbody with its main collider and the side triggers that count
	// close passes, SimpleCarController with the parts and effects it reaches, and its sounds.
	static GameObject BuildDolmus(int driver)
	{
		var root = new GameObject("Dolmus" + driver);
		root.layer = DolmusLayer;
		root.transform.position = new Vector3(6f, 0.7f, 10f);
		root.AddComponent<Rigidbody>();
		var car = root.AddComponent<SimpleCarController>();
		car.mainCollider = Box(root, new Vector3(2f, 1.5f, 4.5f), false);
		car.leftCollider = Box(Node(root, "LeftCollider", new Vector3(-2.5f, 0f, 0f)), new Vector3(3f, 1.5f, 4.5f), true);
		car.rightCollider = Box(Node(root, "RightCollider", new Vector3(2.5f, 0f, 0f)), new Vector3(3f, 1.5f, 4.5f), true);

		car.body = Node(root, "Body").transform;
		Shape(car.body.gameObject, "Dolmus" + driver);
		car.frontLeftWheel = Node(root, "WheelFL", new Vector3(-0.9f, -0.4f, 1.5f)).transform;
		car.frontRightWheel = Node(root, "WheelFR", new Vector3(0.9f, -0.4f, 1.5f)).transform;
		car.rearLeftWheel = Node(root, "WheelRL", new Vector3(-0.9f, -0.4f, -1.5f)).transform;
		car.rearRightWheel = Node(root, "WheelRR", new Vector3(0.9f, -0.4f, -1.5f)).transform;
		// Start takes the first child of each as the shadow and the jetpack model.
		car.centerOfMass = Node(root, "CenterOfMass", new Vector3(0f, -0.3f, 0f)).transform;
		Node(car.centerOfMass.gameObject, "Shadow");
		car.jetpackController = Add<JetpackController>(root, "Jetpack");
		Node(car.jetpackController.gameObject, "JetpackModel");
		Inactive(Add<ExhaustBooster>(root, "ExhaustBooster").gameObject);
		car.brakeLight = Inactive(Node(root, "BrakeLight"));
		car.crashingParticle = Add<ParticleSystem>(root, "CrashParticle").gameObject;
		car.explode = Add<ExplosionHandler>(root, "Explosion");
		car.explode.explosion = Inactive(Node(car.explode.gameObject, "ExplosionEffect"));
		var horn = Add<HornActivator>(root, "HornActivator");
		horn.hornWave = hornWave;
		var trail = Add<TrailSetter>(root, "Trail");
		trail.dolmusSelector = Dolmuses;
		trail.position = new[] { new Vector3(0f, 0f, -2.2f), new Vector3(0f, 0f, -2.3f), new Vector3(0f, 0f, -2.4f), new Vector3(0f, 0f, -2.5f), new Vector3(0f, 0f, -2.5f) };

		var engine = Add<SoundController>(root, "EngineSound");
		engine.car = car;
		engine.engine = engine.gameObject.AddComponent<AudioSource>();
		car.skidmarkSound = Add<SkidSoundController>(root, "SkidSound");
		car.skidmarkSound.skid = car.skidmarkSound.gameObject.AddComponent<AudioSource>();
		car.frictionSound = Add<FrictionSoundController>(root, "FrictionSound");
		car.frictionSound.friction = car.frictionSound.gameObject.AddComponent<AudioSource>();
		car.dolmuscuSoundResources = Add<DolmuscuSoundResources>(root, "Voice");
		car.dolmuscuSoundResources.voice = car.dolmuscuSoundResources.gameObject.AddComponent<AudioSource>();
		car.dolmuscuSoundResources.nearMissClips = Clips("NearMissLine", 3);
		car.dolmuscuSoundResources.crashClips = Clips("CrashLine", 3);
		car.dolmuscuSoundResources.crashWithPassengersClips = Clips("PassengerCrashLine", 3);

		// Start takes the speeds and throttles from GameManager; these are the inspector's values.
		car.throttleCoeff = 1f;
		car.topSpeed = 40f;
		car.minSpeed = 15f;
		car.bodyRotationLimits = new Vector3(4f, 0f, 6f);
		car.radius = 0.4f;
		car.staticDrag = 0.01f;
		car.dynamicDrag = 0.001f;
		car.angularStaticDrag = 0.01f;
		car.angularDynamicDrag = 0.001f;
		car.wheelSteerLimitMin = -2f;
		car.wheelSteerLimitMax = 2f;
		car.carSteerLimitMin = -0.3f;
		car.carSteerLimitMax = 0.3f;
		car.nosBlockingTime = 0.5f;
		car.speedmeter = SpeedLabel;
		car.totalDistance = DistanceLabel;
		car.checkPoint = checkpoint;
		car.edsController = eds;
		car.passengerController = Passengers;
		car.popUp = PopUp;
		car.pauseMenu = pauseMenu;
		car.guiCamera = guiCamera;
		car.skidmarks = skidmarks;
		car.frictionParticle = frictionParticle;
		car.brakeMarker = brakeMarker;
		car.nosMarker = nosMarker;
		car.brakeMaterials = new[] { new Material { name = "Brake" }, new Material { name = "BrakePressed" } };
		car.nosMaterials = new[] { new Material { name = "Nos" }, new Material { name = "NosPressed" } };
		return root;
	}

	// Four road parts named "PART..." with their waypoint grids (column letter A-E along the part,
	// row digit 1-8 the lane), border triggers tagged "Road" and three coin slots in the middle
	// lane ahead; the police and cone groups; the generator that lays the parts out and recycles
	// them.
	static RoadGenerator BuildRoad()
	{
		var parts = new List<Transform>();
		for (int p = 0; p < 4; p++)
			parts.Add(BuildRoadPart("PART0" + (p + 1)));

		var generator = new GameObject("RoadGenerator").AddComponent<RoadGenerator>();
		generator.roads = parts;
		generator.dolmusSelector = Dolmuses;
		generator.roadPartLength = PartLength;
		generator.roadPartDestroyMargin = 20f;
		generator.waypointPerRoad = WaypointsPerLane;
		generator.polisAndKukaRight = BuildPolisAndKuka("PolisAndKukaRight");
		generator.polisAndKukaLeft = BuildPolisAndKuka("PolisAndKukaLeft");
		generator.polisAndKukaProbabality = 30;
		return generator;
	}

	static Transform BuildRoadPart(string name)
	{
		var part = new GameObject(name);
		var waypoints = Node(part, "Waypoints");
		for (int lane = 0; lane < LaneX.Length; lane++)
			for (int column = 0; column < WaypointsPerLane; column++)
				Node(waypoints, (char)('A' + column) + (lane + 1).ToString(),
					new Vector3(LaneX[lane], VehicleY, column * PartLength / WaypointsPerLane));
		foreach (float side in new[] { -13f, 13f })
		{
			var border = Node(part, side < 0f ? "BorderLeft" : "BorderRight", new Vector3(side, 1f, PartLength * 0.5f));
			border.tag = "Road";
			Box(border, new Vector3(1f, 4f, PartLength), true);
		}
		var coins = Node(part, "Coins");
		coins.AddComponent<CoinActivator>();
		for (int i = 0; i < 3; i++)
		{
			var slot = Node(coins, "CoinSlot" + i, new Vector3(LaneX[5], VehicleY, 30f + 30f * i));
			slot.AddComponent<Rigidbody>().isKinematic = true;
			Box(slot, new Vector3(1.5f, 1.5f, 1.5f), true);
			var handler = slot.AddComponent<CoinHandler>();
			handler.passangerController = Passengers;
			handler.dolmusSelector = Dolmuses;
			handler.coinSource = coinSource;
			handler.checkPointController = checkpoint;
		}
		return part.transform;
	}

	// A roadside group the generator places on a part: a standing police car with its lights and
	// a row of cones (tagged "Kuka", each with a rigidbody for ReconfigureKukas). Hidden until
	// placed.
	static GameObject BuildPolisAndKuka(string name)
	{
		var group = new GameObject(name);
		var manager = group.AddComponent<PolisAndKukaManager>();
		manager.dolmusController = Dolmuses;
		var polis = Node(group, "Polis", new Vector3(0f, VehicleY, 0f));
		Box(polis, new Vector3(1.6f, 1.5f, 4f), false);
		manager.polis = polis.AddComponent<EdsPoliceVehicle>();
		manager.polisRenderer = Shape(polis, "Polis");
		var lights = polis.AddComponent<PoliceLights>();
		lights.red = Node(polis, "Red");
		lights.blue = Node(polis, "Blue");
		manager.kuka = Node(group, "Kukas");
		for (int i = 0; i < 3; i++)
		{
			var cone = Node(manager.kuka, "Kuka" + i, new Vector3(0f, 0.3f, 6f + 2f * i));
			cone.tag = "Kuka";
			cone.AddComponent<Rigidbody>();
			Box(cone, new Vector3(0.5f, 0.6f, 0.5f), false);
		}
		manager.kuka.AddComponent<ReconfigureKukas>();
		return Inactive(group);
	}

	// Traffic: four car prefabs and the bus (last), each with SelfDrive and what it reads; the
	// EDS police car; the swear bubbles; the manager.
	static void BuildTraffic(RoadGenerator road)
	{
		var swearSource = new GameObject("SwearSource").AddComponent<SwearSource>();
		var traffic = new GameObject("TrafficManager").AddComponent<TrafficManager>();
		traffic.dolmusSelector = Dolmuses;
		traffic.roadGenerator = road;
		traffic.swearSource = swearSource;
		traffic.edsController = eds;
		traffic.prefabs = new GameObject[5];
		for (int i = 0; i < 4; i++)
			traffic.prefabs[i] = Host.Prefab(BuildVehicle("Car" + i, false).gameObject);
		traffic.prefabs[4] = Host.Prefab(BuildVehicle("Otobus", true).gameObject);
		SelfDrive police = BuildVehicle("EdsPolice", false);
		police.swearSource = swearSource;
		traffic.edsPolice = Inactive(police.gameObject);
		traffic.edsPoliceRenderer = police.GetComponentsInChildren<Renderer>(true)[0];
		traffic.MAX_VEHICLE = 8;
		traffic.MIN_VEHICLE = 8;
		traffic.INIT_VEHICLE = 4;
		traffic.removeDistance = 20f;
		traffic.generateDistance = 100f;
		traffic.trafficPeriod = 0.3f;
		traffic.minReverseWayIndex = 4;
		traffic.generatingProbabality = 0.5f;
		traffic.probabalityLimit = 0.6f;
		traffic.baseSpeed = 3f;
		traffic.warmupTime = 10f;
	}

	// A traffic vehicle: tagged "Vehicle", a rigidbody and a solid box, the body's renderer, the
	// shadows for either way, the swear bubble (hidden) and the horn.
	static SelfDrive BuildVehicle(string name, bool bus)
	{
		var vehicle = new GameObject(name);
		vehicle.tag = "Vehicle";
		vehicle.AddComponent<Rigidbody>();
		Box(vehicle, bus ? new Vector3(2.4f, 2.5f, 10f) : new Vector3(1.8f, 1.5f, 4f), false);
		var drive = vehicle.AddComponent<SelfDrive>();
		Shape(Node(vehicle, "Body"), name);
		drive.shadow = Node(vehicle, "Shadow").transform;
		drive.shadowReverse = Node(vehicle, "ShadowReverse").transform;
		drive.swear = Inactive(Node(vehicle, "Swear")).transform;
		drive.horn = Sound(vehicle, "Horn");
		drive.dolmusLayer = 1 << DolmusLayer;
		drive.isOtobus = bus;
		drive.isMetrobus = bus;
		return drive;
	}

	// The main camera following the selected minibus, with its obstacle probe.
	static void BuildCamera()
	{
		var camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		var follow = camera.AddComponent<SmoothFollowCS>();
		follow.wantedDistance = 10f;
		follow.height = 5f;
		follow.heightDamping = 2f;
		follow.rotationDamping = 3f;
		follow.distanceDamping = 2f;
		follow.wantedRotationAngle = 15f;
		follow.dolmusSelector = Dolmuses;
		follow.cameraObstacle = Add<CameraObstacle>(camera, "CameraObstacle");
		follow.edsController = eds;
	}
}
