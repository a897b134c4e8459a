using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 38, 40, 41 and 44 to 46: the horn pedal, the chase camera, skid marks and border friction,
// continuing for a cost, the restart screen and restart, and the run's result.
public class RaceEndTests : IDisposable
{
	SimpleCarController bus;

	public RaceEndTests() => Fixture.Restart();

	// The engine logs a script's exception and goes on: none may have been logged.
	public void Dispose() => Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));

	// The race scene, or what build makes around it, before it wakes; then its first frame.
	void Race(Action build = null)
	{
		Host.Build(build ?? RaceLevel.Build);
		bus = SimpleCarController.instance;
		Host.Frame();
	}

	// A standing car in front of the minibus (moved to lane x): it crashes into it.
	void Crash(float x = 6f)
	{
		Vector3 at = bus.transform.position;
		bus.transform.position = at = new Vector3(x, at.y, at.z);
		var block = new GameObject("Block");
		block.tag = "Vehicle";
		block.AddComponent<Rigidbody>();
		block.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
		block.transform.position = at + Vector3.forward * 4f;
		Assert.True(Host.RunUntil(() => bus.crashed, 20));
	}

	static GameObject Child(GameObject parent, string name) => parent.transform.Find(name).gameObject;

	static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.05f, actual + " for " + expected);

	// The horn pedal as the race's HUD holds it, with the horn manager it reads and its count label.
	HornUseButton Pedal()
	{
		HornUseButton pedal = null;
		Race(() => {
			RaceLevel.Build();
			new GameObject("HornManager").AddComponent<HornManager>();
			pedal = new GameObject("HornPedal").AddComponent<HornUseButton>();
			pedal.gyroControlPos = new Vector3(7f, 997f, 5f);
			pedal.gameObject.AddComponent<BoxCollider>();
			pedal.sRenderer = pedal.gameObject.AddComponent<SpriteRenderer>();
			pedal.HornPedal = new Sprite();
			pedal.HornPedalOver = new Sprite();
			pedal.HornPedalDeactv = new Sprite();
			pedal.hornLeftText = new GameObject("HornLeft").AddComponent<TextMesh>();
			pedal.hornLeftText.gameObject.AddComponent<Renderer>();
			pedal.hornLeftText.gameObject.AddComponent<HornCurrentAmountLabel>();
		});
		return pedal;
	}

	[Fact]
	public void HornPedalSendsTheWavePlaysTheHornAndSpendsTheLastUse()
	{
		GameManager.setSelectedHorn(2);
		PlayerPrefs.SetInt("HornAmount", 1);
		HornUseButton pedal = Pedal();
		Assert.Equal("1", pedal.hornLeftText.text);
		Assert.True(Host.MouseDown(pedal.gameObject));
		Assert.Same(pedal.HornPedalOver, pedal.sRenderer.sprite);
		Assert.False(HornActivator.CanUseJetpack());
		Assert.True(Host.MouseUp(pedal.gameObject));
		GameObject wave = Assert.Single(GameObject.FindGameObjectsWithTag("HornWave"));
		Assert.Equal(HornActivator.instance.transform.position, wave.transform.position);
		Assert.Equal(bus.rigidbody.velocity * 6f, wave.rigidbody.velocity);
		Assert.Same(HornSoundManager.instance.hornSounds[2], HornSoundManager.instance.hornSoundsPlayer.LastOneShot);
		Assert.Equal((0, "0"), (PlayerPrefs.GetInt("HornAmount"), pedal.hornLeftText.text));
		// No use left: the pedal goes dark. Jetpack and brake come back 0.4 s after the horn.
		Assert.Equal((false, false), (pedal.collider.enabled, pedal.hornLeftText.renderer.enabled));
		Assert.Same(pedal.HornPedalDeactv, pedal.sRenderer.sprite);
		Assert.False(HornActivator.CanUseJetpack());
		Host.Frames(21);
		Assert.True(HornActivator.CanUseJetpack());
		Assert.True(Host.RunUntil(() => !wave, 240));
	}

	[Theory]
	[InlineData(-1, 15)]
	[InlineData(2, 0)]
	public void HornPedalIsOffWithoutAHornOrUses(int horn, int uses)
	{
		GameManager.setSelectedHorn(horn);
		PlayerPrefs.SetInt("HornAmount", uses);
		HornUseButton pedal = Pedal();
		Assert.Same(pedal.HornPedalDeactv, pedal.sRenderer.sprite);
		Assert.False(pedal.hornLeftText.renderer.enabled);
		Assert.False(Host.MouseDown(pedal.gameObject) || Host.MouseUp(pedal.gameObject));
		Assert.Empty(GameObject.FindGameObjectsWithTag("HornWave"));
	}

	[Fact]
	public void CameraFollowsRisesWithNitroAndOrbitsAfterACrash()
	{
		Race();
		Transform camera = Camera.main.transform;
		Host.Frames(200);
		Vector3 car = bus.transform.position;
		// The road's x range is narrowed to the camera's (20 / 24); 5 up and 10 behind.
		Near(new Vector3(car.x * 20f / 24f, car.y + 5f, car.z - 10f), camera.position);
		bus.jetpackController.AddNos();
		bus.jetpackController.setActiveNos(true);
		Host.Frames(100);
		Assert.True(camera.position.y - bus.transform.position.y > 7.5f && bus.transform.position.z - camera.position.z > 10.9f);
		Crash();
		Vector3 shaken = camera.forward;
		Host.Frame();
		Assert.True(Vector3.Angle(shaken, camera.forward) > 0.01f);
		// Once the shake is over the camera turns to the car and circles it, looking at it.
		Host.Frames(150);
		Vector3 before = camera.position - bus.transform.position;
		Host.Frames(25);
		Vector3 after = camera.position - bus.transform.position;
		Assert.True(Vector3.Angle(camera.forward, -after) < 1f);
		Assert.InRange(Vector3.Angle(new Vector3(before.x, 0f, before.z), new Vector3(after.x, 0f, after.z)), 20f, 30f);
	}

	// On the oncoming side the camera sits lower and closer; inside an obstacle it rises 1.55 times
	// and backs off (two pulls a frame, toward 1 and 1.1 times), under a bridge it rises 1.3 times.
	[Theory]
	[InlineData(-6f, null, 0.7f, 0.8f)]
	[InlineData(6f, "Untagged", 1.55f, 1.051f)]
	[InlineData(6f, "UK Bridge", 1.3f, 1f)]
	public void CameraHeightAndDistanceFollowTheSideAndObstacles(float x, string tag, float height, float distance)
	{
		Race(() => {
			RaceLevel.Build();
			// The probe's own trigger box, with a kinematic body to raise the triggers.
			GameObject probe = Object.FindObjectOfType<CameraObstacle>().gameObject;
			probe.AddComponent<BoxCollider>();
			probe.AddComponent<Rigidbody>().isKinematic = true;
			if (tag == null)
				return;
			var overhead = new GameObject("Overhead");
			overhead.tag = tag;
			overhead.transform.position = new Vector3(0f, 11f, 500f);
			var box = overhead.AddComponent<BoxCollider>();
			box.size = new Vector3(40f, 18f, 1000f);
			box.isTrigger = true;
		});
		bus.transform.position = new Vector3(x, 0.7f, 20f);
		Host.Frames(150);
		CameraObstacle probe = Object.FindObjectOfType<CameraObstacle>();
		Assert.Equal((tag != null, tag == "UK Bridge"), (probe.isObstacle, probe.isBridge));
		Vector3 car = bus.transform.position;
		Near(new Vector3(car.x * 20f / 24f, car.y + 5f * height, car.z - 10f * distance), Camera.main.transform.position);
	}

	// A finger on the left half brakes; tilting all the way is full lock. Driver 3's trail.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void BrakingOrFullLockLaysSkidMarks(bool brake)
	{
		GameManager.setSelectedDriver(3);
		Race();
		Host.Frames(150);
		Mesh mesh = Object.FindObjectOfType<SkidmarkCS>().GetComponent<MeshFilter>().mesh;
		Assert.Empty(mesh.vertices);
		if (brake)
			Host.Touches = new[] { new Touch { position = new Vector2(100f, 300f) } };
		else
			Host.Acceleration = new Vector3(1f, 0f, 0f);
		// Each frame adds a section under each front wheel; from the second, a quad joins each pair.
		Host.Frames(3);
		Assert.Equal((16, 24), (mesh.vertices.Length, mesh.triangles.Length));
		Assert.True(bus.skidmarkSound.skid.isPlaying);
		Host.Touches = new Touch[0];
		Host.Acceleration = Vector3.zero;
		Host.Frame();
		Assert.False(bus.skidmarkSound.skid.isPlaying);
		Assert.Equal(new Vector3(0f, 0f, -2.5f), Object.FindObjectOfType<TrailSetter>().transform.localPosition);
	}

	[Fact]
	public void RoadBorderRubsUntilTheMinibusLeavesIt()
	{
		Race();
		bus.transform.position = new Vector3(11f, 0.7f, 30f);
		Host.Frames(2);
		// The right side trigger reaches the right border (x 12.5 to 13.5).
		Assert.True(bus.frictionParticle.particleSystem.isPlaying && bus.frictionSound.friction.isPlaying);
		Assert.Equal(12.5f, bus.frictionParticle.position.x, 3);
		bus.transform.position = new Vector3(6f, 0.7f, bus.transform.position.z);
		Host.Frames(2);
		Assert.False(bus.frictionParticle.particleSystem.isPlaying || bus.frictionSound.friction.isPlaying);
	}

	[Fact]
	public void ContinueChargesTheRisingCostAndPutsTheMinibusBackBlinking()
	{
		PlayerManager.SetMoney(5000);
		Race();
		Assert.True(Host.RunUntil(() => RaceLevel.Passengers.NumOfCoins() > 0, 200));
		GameObject continueRace = Child(RaceLevel.PopUp, "ContinueRace");
		foreach (var (cost, money) in new[] { ("Free", 5000), ("1000", 4000) })
		{
			Crash(2f);
			Assert.True(Host.RunUntil(() => RaceLevel.PopUp.activeSelf, 120));
			Assert.Equal(cost, RaceLevel.ContinueCostLabel.text);
			Vector3 at = bus.transform.position;
			continueRace.SetActive(true);
			// 30 back in the lane at x 6, blinking; the coins held are lost.
			Assert.Equal(new Vector3(6f, at.y, at.z - 30f), bus.transform.position);
			Assert.Equal((false, true, false), (bus.crashed, bus.isBlinking, RaceLevel.PopUp.activeSelf));
			Assert.Equal((0, false), (RaceLevel.Passengers.NumOfCoins(), bus.explode.explosion.activeSelf));
			Assert.Equal((money, money), (PlayerPrefs.GetInt("Money"), PlayerManager.GetMoney()));
			Assert.True(Host.RunUntil(() => !bus.body.gameObject.activeSelf, 20));
			Assert.True(Host.RunUntil(() => !bus.isBlinking, 120) && bus.body.gameObject.activeSelf);
		}
		Assert.Equal(2000, GameManager.continueCost);
	}

	// When the continue offer lapses: the restart screen, sounds off; either button loads level 3.
	[Theory]
	[InlineData("RestartScreen", "Restart")]
	[InlineData("PopUp", "ContinueRace")]
	public void LapsedOfferShowsTheRestartScreenAndRestartLoadsLevelThree(string parent, string button)
	{
		Race();
		Host.RegisterLevel(3, () => new GameObject("Level3"));
		Crash();
		Assert.True(Host.RunUntil(() => RaceLevel.RestartScreen.activeSelf, 400));
		var endGame = RaceLevel.PopUp.GetComponent<EndGamePopUpScript>();
		Assert.Equal((false, true, true), (RaceLevel.ContinueScreen.activeSelf, endGame.isRestartRace, endGame.isSkipped));
		Assert.True(RaceLevel.RestartScreen.GetComponent<AudioSource>().isPlaying);
		Assert.False(Object.FindObjectOfType<MusicController>().music.isPlaying);
		Assert.False(bus.GetComponentInChildren<SoundController>().enabled);
		Assert.DoesNotContain(bus.GetComponentsInChildren<AudioSource>(), source => source.enabled);
		Child(parent == "PopUp" ? RaceLevel.PopUp : RaceLevel.RestartScreen, button).SetActive(true);
		Host.Frame();
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(0, GameManager.continueCost);
	}

	// The restart screen's label; beating the record saves it, shows the label and reports it.
	[Theory]
	[InlineData(true, 0, true)]
	[InlineData(false, 0, true)]
	[InlineData(true, 100000, false)]
	public void ResultShowsTheDistanceAndKeepsAndReportsANewRecord(bool signedIn, int record, bool beaten)
	{
		if (signedIn)
			Social.localUser.Authenticate(null);
		PlayerPrefs.SetInt(GameManager.distanceRecordString, record);
		PlayerPrefs.Save();
		Race();
		Host.Frames(50);
		Crash();
		Assert.True(Host.RunUntil(() => RaceLevel.RestartScreen.activeSelf, 400));
		string label = RaceLevel.TotalDistanceLabel.text;
		int distance = int.Parse(label.Substring(0, label.Length - 2));
		Assert.True(distance > 20 && label == distance + " M", label);
		Assert.Equal(beaten, Child(RaceLevel.RestartScreen, "NewRecord").activeSelf);
		Assert.Equal(signedIn && beaten ? new[] { new KeyValuePair<string, long>("NOT DEFINED IN ANDROID", distance) } : new KeyValuePair<string, long>[0], Social.ReportedScores);
		// Saved at once: a restarted game reads it back.
		Assert.Empty(Host.Errors);
		Fixture.Restart(Host.PrefsPath);
		Assert.Equal(beaten ? distance : record, GameManager.GetDistanceRecord());
	}
}
