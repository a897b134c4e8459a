using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 5, 27, 28, 33, 42 and 43: starting the race, driving, steering, braking and nitro, and
// pausing and resuming.
public class RaceTests : IDisposable
{
	public RaceTests() => Fixture.Restart();

	// The engine logs a script's exception and goes on: none may have been logged.
	public void Dispose() => Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));

	// The race as level 2 builds it, after the menu's PlayerManager has read the settings; its
	// traffic is kept off the road, so only the test's own cars meet the minibus. These helpers
	// serve CheckpointTests too.
	internal static SimpleCarController Race()
	{
		Fixture.Add<PlayerManager>();
		Host.Build(() => { RaceLevel.Build(); Object.FindObjectOfType<TrafficManager>().gameObject.SetActive(false); });
		return SimpleCarController.instance;
	}

	// Something standing on the road beside (dx) and ahead of (dz) the minibus: a solid box with
	// a rigidbody held in place, tagged "Vehicle" as traffic is, "Kuka" as a cone, or "Untagged".
	internal static GameObject Car(SimpleCarController bus, float dx, float dz, string tag = "Vehicle")
	{
		var car = new GameObject(tag) { tag = tag };
		Rigidbody body = car.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.constraints = RigidbodyConstraints.FreezePositionY;
		car.AddComponent<BoxCollider>().size = new Vector3(1.8f, 1.5f, 4f);
		car.transform.position = bus.transform.position + new Vector3(dx, 0.08f, dz);
		return car;
	}

	// One finger at a screen point (pixels, y up), or none; a tap lasts one frame.
	internal static void Touch(params float[] at) =>
		Host.Touches = at.Length == 0 ? new Touch[0] : new[] { new Touch { position = new Vector2(at[0], at[1]) } };

	internal static void Tap(float x, float y)
	{
		Touch(x, y);
		Host.Frame();
		Touch();
	}

	// A car passes close on the left, through the minibus's side trigger: one nitro charge.
	internal static void PassClose(SimpleCarController bus)
	{
		GameObject car = Car(bus, -3.5f, 8f);
		Assert.True(Host.RunUntil(() => car.transform.position.z < bus.transform.position.z - 8f, 100));
		Assert.False(bus.crashed);
	}

	internal static float Speed(SimpleCarController bus) => bus.rigidbody.velocity.z;

	[Theory]
	[InlineData(true, SystemLanguage.English, new[] { "Dolmus is Preparing!", "Jetpacks are fueling!", "Turn on!", "Crash and Crush!" })]
	[InlineData(false, SystemLanguage.Turkish, new[] { "Dolmuş Hazırlanıyor...", "Tekerlere Hava Basılıyor...", "Yağ Kontrolü Yapılıyor...", "Motor Aragaz Ses Tonu Kontrol Ediliyor...", "Radyo Çalışıyor", "Roketler Parlatılıyor...", "NOS Dolduruluyor", "Dolmuş ve Roketin Son Testleri Yapılıyor..." })]
	public void TheStartButtonShowsATipAndTheLoadingScreenLoadsTheRace(bool soundFx, SystemLanguage language, string[] tips)
	{
		Host.SystemLanguage = language;
		GameManager.SetSoundFxActive(soundFx);
		Host.RegisterLevel(2, RaceLevel.Build);
		GameObject button = null, loading = null;
		AudioSource engine = null;
		Host.Build(() => {
			new GameObject("PlayerManager").AddComponent<PlayerManager>();
			var garage = new GameObject("Garage");
			button = new GameObject("StartButton");
			button.transform.parent = garage.transform;
			var start = button.AddComponent<ButtonControlGUI>();
			start.renderer = button.AddComponent<SpriteRenderer>();
			start.triggerObject = loading = new GameObject("Loading");
			loading.transform.parent = garage.transform;
			loading.AddComponent<LoaderScreenLoader>().engine = engine = loading.AddComponent<AudioSource>();
			loading.AddComponent<PreloaderTextChanger>().preLoaderText = loading.AddComponent<GUIText>();
			loading.SetActive(false);
		});

		Assert.True(Host.Click(button));
		Assert.True(loading.activeSelf);
		Assert.Contains(loading.guiText.text, tips);
		float clicked = Time.time;
		Assert.True(Host.RunUntil(() => Application.loadedLevel == 2, 30));

		// The loader starts on the next frame; with sound it waits 0.4 s for the engine sound.
		Assert.Equal(soundFx, engine.isPlaying);
		Assert.Equal(soundFx ? 0.42f : 0.02f, Time.time - clicked, 3);
		Assert.True(SimpleCarController.instance.gameObject.activeInHierarchy);
		Assert.Contains("Flurry event: GameStarted With Missile : 0", Host.Logs);
		Assert.Contains("Flurry event: Game Started with :  | SelectedDriver = 0 | SelectedTrack = 0 | SelectedMissile = 0 | Total Money = 75000", Host.Logs);
	}

	[Fact]
	public void TheMinibusSpeedsUpFromJustAboveTheMinimumToTheTopSpeedAndCountsTheDistance()
	{
		SimpleCarController bus = Race();
		Host.Frame();
		Assert.InRange(Speed(bus), 15.9f, 16f);
		Assert.Equal("40 KM/S", RaceLevel.SpeedLabel.text);

		// At the first gear change (20 to 24) the exhaust flames for 0.5 s.
		GameObject exhaust = bus.GetComponentsInChildren<ExhaustBooster>(true)[0].gameObject;
		Assert.True(Host.RunUntil(() => exhaust.activeSelf, 200));
		Assert.InRange(Speed(bus), 20f, 24f);
		Assert.True(Host.RunUntil(() => Speed(bus) == 40f, 400));
		Host.Frames(50);
		Assert.Equal(40f, Speed(bus));
		Assert.True(bus.gear == 2 && !exhaust.activeSelf);
		Assert.Equal("100 KM/S", RaceLevel.SpeedLabel.text);
		int distance = Mathf.FloorToInt(bus.transform.position.z - 10f);
		Assert.InRange(distance, 200, 260);
		Assert.Equal(distance, GameManager.getTotalDistance());
		Assert.Equal(distance + " M", RaceLevel.DistanceLabel.text);

		// Lifted off the road, it is put back down.
		bus.transform.position += Vector3.up;
		Host.Frame();
		Assert.Equal(0.7f, bus.transform.position.y, 3);
	}

	[Fact]
	public void InTiltModeTheTiltSteersAndATouchOnTheLeftHalfBrakesToTheMinimumSpeed()
	{
		SimpleCarController bus = Race();
		Host.Frames(150);

		// The tilt read in one frame's Update steers the next frame's physics step.
		Host.Acceleration = new Vector3(0.1f, 0f, 0f);
		Host.Frames(5);
		Assert.Equal(0.1f * Speed(bus) / 40f * 100f, bus.rigidbody.velocity.x, 3);
		Host.Acceleration = new Vector3(0.005f, 0f, 0f);
		Host.Frames(2);
		Assert.Equal(0f, bus.rigidbody.velocity.x);
		// Sensitivity 5 keeps the scene's limit of 0.3.
		Host.Acceleration = new Vector3(-0.9f, 0f, 0f);
		Host.Frames(2);
		Assert.Equal(-0.3f * Speed(bus) / 40f * 100f, bus.rigidbody.velocity.x, 3);
		Host.Acceleration = Vector3.zero;

		Touch(200f, 300f);
		Host.Frame();
		Assert.True(bus.throttle < 0f && bus.brakeLight.activeSelf);
		Assert.Same(bus.brakeMaterials[1], bus.brakeMarker.renderer.material);
		Host.Frames(100);
		Assert.Equal(15f, Speed(bus));
		Touch();
		Host.Frame();
		Assert.False(bus.brakeLight.activeSelf);
		Assert.Same(bus.brakeMaterials[0], bus.brakeMarker.renderer.material);
	}

	[Fact]
	public void ACloseCallEarnsANitroChargeThatATouchOnTheRightHalfFiresPastTheTopSpeed()
	{
		SimpleCarController bus = Race();
		Host.Frames(250);
		PassClose(bus);

		Tap(1000f, 300f);
		Assert.True(bus.isUsingNos());
		Assert.True(Host.RunUntil(() => Speed(bus) > 42f, 100));
		Assert.True(bus.throttle > GameManager.maxThrottle);
		// It burns for 3 s; then the speed bleeds back toward the top speed, and a second touch
		// finds no charge (the pedal is shown pressed all the same).
		Assert.True(Host.RunUntil(() => !bus.isUsingNos(), 150));
		float speed = Speed(bus);
		Host.Frames(10);
		Assert.True(Speed(bus) < speed);
		Tap(1000f, 300f);
		Assert.False(bus.isUsingNos());
		Assert.Same(bus.nosMaterials[1], bus.nosMarker.renderer.material);
	}

	// The pedals and steering buttons of the button mode, on the GUI camera's layer 10, as the
	// race scene holds them beside its pause button; each returns the screen point over it.
	static Vector2 GuiButton(SimpleCarController bus, string name, float x)
	{
		var button = new GameObject(name) { layer = 10 };
		button.transform.SetParent(bus.guiCamera.transform.parent, false);
		button.transform.localPosition = new Vector3(x, -3.5f, 5f);
		button.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 1f);
		// The orthographic GUI camera shows 5 units either side vertically, 5 * 16 / 9 across.
		return new Vector2((x / (5f * 16f / 9f) + 1f) * 640f, (-3.5f / 5f + 1f) * 360f);
	}

	[Fact]
	public void InButtonModeTheGuiButtonsSteerBrakeAndFireNitro()
	{
		GameManager.SetControlMode(GameManager.ControlMode.cButton);
		SimpleCarController bus = Race();
		Vector2 left = GuiButton(bus, "Left Button", -7f), right = GuiButton(bus, "Right Button", -4f);
		Vector2 brake = GuiButton(bus, "BrakePedal", 4f), nos = GuiButton(bus, "NOSPedal", 7f);
		Host.Acceleration = new Vector3(0.5f, 0f, 0f);
		Host.Frames(100);
		Assert.Equal(0f, bus.rigidbody.velocity.x);

		Touch(right.x, right.y);
		Host.Frames(5);
		Assert.True(bus.rigidbody.velocity.x > 0f);
		Touch(left.x, left.y);
		Host.Frames(20);
		Assert.True(bus.rigidbody.velocity.x < 0f);
		Touch();
		Host.Frames(40);
		Assert.Equal(0f, bus.rigidbody.velocity.x);

		PassClose(bus);
		Tap(nos.x, nos.y);
		Assert.True(bus.isUsingNos());
		Assert.Same(bus.nosMaterials[1], bus.nosMarker.renderer.material);
		Tap(brake.x, brake.y);
		Assert.False(bus.isUsingNos());
		Assert.True(bus.throttle < 0f && bus.brakeLight.activeSelf);
		Assert.Same(bus.brakeMaterials[1], bus.brakeMarker.renderer.material);
		Assert.Same(bus.nosMaterials[0], bus.nosMarker.renderer.material);
	}

	// The pause button at the top right: in tilt mode the top tenth of the right half is kept for
	// it, in button mode every touch is cast through the GUI camera.
	[Theory]
	[InlineData(GameManager.ControlMode.cGyroscope)]
	[InlineData(GameManager.ControlMode.cButton)]
	public void TouchingPauseFreezesTheRaceUnderThePauseMenu(GameManager.ControlMode mode)
	{
		GameManager.SetControlMode(mode);
		SimpleCarController bus = Race();
		Host.Frames(60);

		Tap(1216f, 684f);
		Assert.True(GameManager.isGamePaused);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(bus.pauseMenu.activeSelf);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Contains("Flurry event: pressedButtonEvent | pressedButton = Pause", Host.Logs);
		Vector3 position = bus.transform.position;
		Host.Frames(20);
		Assert.Equal(position, bus.transform.position);
	}

	[Fact]
	public void ResumingHidesThePauseMenuAndTheRaceGoesOnWithSoundButNitroOff()
	{
		SimpleCarController bus = Race();
		Host.Frames(60);
		PassClose(bus);
		Tap(1000f, 300f);
		Tap(1216f, 684f);
		Assert.True(bus.isUsingNos() && GameManager.isGamePaused);

		GameObject resume = bus.pauseMenu.transform.GetChild(0).gameObject;
		resume.SetActive(true);
		Assert.False(resume.activeSelf || bus.pauseMenu.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameManager.isGamePaused);
		Assert.Equal(Time.time, GameManager.returnFromPauseMenuTime);
		float z = bus.transform.position.z;
		Host.Frame();
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(bus.transform.position.z > z);
		// The nitro burning at the pause is re-armed, then put out by the second after the menu.
		Assert.False(bus.isUsingNos());
	}
}
