using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 29 to 32 and 39: the endless road and its billboards, traffic spawned and recycled, the
// traffic's driving, crashes and horn reactions, the near miss, the roadside police and cones and
// the speed-camera (EDS) chase.
public class TrafficTests : IDisposable
{
	SimpleCarController bus;
	RoadGenerator road;

	public TrafficTests() => Fixture.Restart();

	// The engine logs a script's exception and goes on: none may have been logged.
	public void Dispose() => Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));

	// The race scene, or what build makes around it, before it wakes.
	void Race(Action build = null)
	{
		Host.Build(build ?? RaceLevel.Build);
		bus = SimpleCarController.instance;
		road = Object.FindObjectOfType<RoadGenerator>();
	}

	void MoveBus(float z, float x = 6f)
	{
		bus.transform.position = new Vector3(x, 0.7f, z);
		Host.Frame();
	}

	// The next traffic car (not the police car) on the road that matches.
	static SelfDrive NextCar(Func<SelfDrive, bool> match = null, int frames = 600)
	{
		SelfDrive car = null;
		Assert.True(Host.RunUntil(() => (car = Array.Find(Array.ConvertAll(GameObject.FindGameObjectsWithTag("Vehicle"), g => g.GetComponent<SelfDrive>()),
			c => !c.isEDSPolice && (match == null || match(c)))) != null, frames));
		return car;
	}

	static GameObject Child(Transform parent, string name, Vector3 at)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = at;
		return go;
	}

	static Vector3 XZ(GameObject go)
	{
		Assert.True(go.activeSelf, go.name + " hidden");
		return new Vector3(go.transform.position.x, go.transform.position.z);
	}

	[Fact]
	public void RoadMovesThePassedPartAheadLoopsAndPlacesRoadsideGroups()
	{
		GameObject cone = null, billboard = new GameObject("Billboard");
		Race(() => {
			var billboards = new GameObject("BillBoards").AddComponent<BillBoardManager>();
			billboards.billboardList = new[] { billboard };
			billboards.roadSignList = new GameObject[0];
			billboards.billBoardGenerationChance = 100;
			RaceLevel.Build();
			Transform part1 = Object.FindObjectOfType<RoadGenerator>().roads[0];
			(cone = Child(part1, "Cone", new Vector3(4f, 0.3f, 50f))).tag = "Kuka";
			cone.AddComponent<Rigidbody>();
			Child(part1, "BillboardSlot", new Vector3(15f, 0f, 60f)).AddComponent<BillBoardGenerator>().billBoardManager = billboards;
			// One billboard for two slots: the second slot gets none while the first holds it.
			Child(Object.FindObjectOfType<RoadGenerator>().roads[1], "BillboardSlot", Vector3.zero).AddComponent<BillBoardGenerator>().billBoardManager = billboards;
		});
		road.polisAndKukaProbabality = 100;
		cone.transform.localPosition = new Vector3(0f, 0f, 40f);
		cone.rigidbody.velocity = Vector3.right;
		// Part 0 goes once the minibus is the margin (20) past part 1; with four parts it comes next.
		MoveBus(259.6f);
		Assert.Equal((15f, 60f), (billboard.transform.position.x, billboard.transform.position.z));
		MoveBus(261f);
		Assert.Equal(new[] { "PART02", "PART03", "PART04", "PART01" }, Array.ConvertAll(road.displayingRoads, r => r.roadTransform.name));
		Assert.Equal((new Vector3(0f, 480f), 0), (XZ(road.displayingRoads[3].roadTransform.gameObject), road.currentRoad));
		// The loop puts the cones back; the part's billboard slot borrows again where it now is.
		Assert.Equal((new Vector3(4f, 0.3f, 50f), Vector3.zero), (cone.transform.localPosition, cone.rigidbody.velocity));
		Assert.Equal(new Vector3(15f, 0f, 540f), billboard.transform.position);
		// The police and cone groups stand in the bus lanes (rows 8 and 4) at column B of that part.
		Assert.Equal(new Vector3(11.5f, 504f), XZ(road.polisAndKukaRight));
		Assert.Equal(new Vector3(-11.5f, 504f), XZ(road.polisAndKukaLeft));
		MoveBus(381f);
		Assert.Equal(("PART02", 600f, 1), (road.displayingRoads[3].roadTransform.name, road.displayingRoads[3].roadTransform.position.z, road.currentRoad));
	}

	[Fact]
	public void TrafficSpawnsAheadInItsLaneAndComesBackFromThePoolOncePassed()
	{
		Race();
		SelfDrive car = NextCar();
		Assert.Equal("Car0(Clone)", car.name);
		Assert.Equal(100f, car.transform.position.z - bus.transform.position.z, 2);
		Assert.Equal(road.displayingRoads[2].waypoints[car.wayLine][0].position.x, car.transform.position.x, 3);
		Assert.Equal(9f + Math.Abs(car.wayLine - 4) * 3f, car.topSpeed);
		Assert.Equal(car.topSpeed, car.rigidbody.velocity.magnitude, 3);
		Assert.Equal((car.wayLine < 4, road), (car.reverse, car.roadGenerator));
		// Seen, then out of view and more than 20 behind: back to the pool, and out of it again.
		GameObject first = car.gameObject;
		MoveBus(car.transform.position.z + 25f);
		Host.Frame();
		Assert.Equal((false, Vector3.zero), (first.activeSelf, first.transform.position));
		car = NextCar(c => c.name == "Car0(Clone)", 2000);
		Assert.Same(first, car.gameObject);
		Assert.Equal(100f, car.transform.position.z - bus.transform.position.z, 2);
		Assert.True(car.moving && !car.crashed);
	}

	[Fact]
	public void TrafficSteersToItsLaneAnswersTheHornAndSwearsWhenHit()
	{
		// Traffic prefabs kept at their height.
		Race(() => {
			RaceLevel.Build();
			foreach (GameObject prefab in Object.FindObjectOfType<TrafficManager>().prefabs)
				prefab.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
		});
		SelfDrive oncoming = NextCar(c => c.reverse), car = NextCar(c => !c.reverse);
		// A metre left of its lane, half a waypoint gap (24) before the next waypoint.
		Vector3 next = road.displayingRoads[2].waypoints[car.wayLine][0].position;
		MoveBus(next.z - 60f);
		car.transform.position = next + new Vector3(-1f, 0f, -12f);
		Host.Frame();
		Assert.True(car.transform.forward.x > 0.01f && car.steer > 0f, car.transform.forward.ToString());
		// The horn wave stops oncoming cars and speeds up the others (by 90 in 9 steps).
		float speed = car.topSpeed;
		foreach (SelfDrive hearing in new[] { oncoming, car })
			Object.Instantiate(Object.FindObjectOfType<HornActivator>().hornWave, hearing.transform.position, Quaternion.identity);
		Host.Frames(30);
		Assert.Equal((0f, speed + 90f), (oncoming.topSpeed, car.topSpeed));

		MoveBus(car.transform.position.z - 3.8f, car.transform.position.x);
		Assert.Equal((true, false, RigidbodyConstraints.None, true), (car.crashed, car.moving, car.rigidbody.constraints, car.swear.gameObject.activeSelf));
		Host.Frames(80);
		Assert.False(car.swear.gameObject.activeSelf);
		// The minibus crashed too: when it continues (and blinks) the crashed car is taken away.
		Assert.True(car.gameObject.activeSelf && Host.RunUntil(() => RaceLevel.PopUp.activeSelf, 100));
		RaceLevel.PopUp.transform.Find("ContinueRace").gameObject.SetActive(true);
		Host.Frame();
		Assert.False(car.gameObject.activeSelf);
		// Taken from the pool again, it is kept at its height as its prefab is.
		car.gameObject.SetActive(true);
		Assert.Equal(RigidbodyConstraints.FreezePositionY, car.rigidbody.constraints);
	}

	[Theory]
	[InlineData(0.78f, 130f, false)]
	[InlineData(-6f, 50f, true)]
	public void TrafficReturnsToThePoolFarAheadOrOffTheRoad(float y, float ahead, bool crashed)
	{
		Race();
		SelfDrive car = NextCar();
		car.transform.position = new Vector3(car.transform.position.x, y, bus.transform.position.z + ahead);
		Host.Frame();
		Assert.Equal((false, Vector3.zero, crashed), (car.gameObject.activeSelf, car.transform.position, car.crashed));
	}

	// Sound effects off: no whoosh, 2D horn or car horn; vocals off: no voice line. A car swears
	// and honks once.
	[Theory]
	[InlineData(true, true)]
	[InlineData(false, true)]
	[InlineData(true, false)]
	public void PassingCloseToACarSwearsAndPlaysTheNearMissOnce(bool soundFx, bool vocals)
	{
		GameManager.SetSoundFxActive(soundFx);
		GameManager.SetVocalsActive(vocals);
		Race();
		bus.use2DHorn = true;
		// A car beside the minibus, inside its right side trigger.
		SelfDrive car = NextCar();
		car.transform.position = bus.transform.position + new Vector3(3f, 0.08f, 0f);
		Host.Frame();
		Assert.False(GameManager.nearMissed);
		Assert.True(car.swear.gameObject.activeSelf);
		Assert.Equal(soundFx, car.horn != null && car.horn.isPlaying);
		Assert.Equal(soundFx, Object.FindObjectOfType<HornSoundController>().carHorn.LastOneShot != null);
		NearMissSoundController whooshes = Object.FindObjectOfType<NearMissSoundController>();
		Assert.Equal(soundFx, whooshes != null && Array.Exists(whooshes.GetComponentsInChildren<AudioSource>(), s => s.name.StartsWith("Car") && s.LastOneShot != null));
		Assert.Equal(vocals, Array.IndexOf(bus.dolmuscuSoundResources.nearMissClips, bus.dolmuscuSoundResources.voice.LastOneShot) >= 0);
		car.swear.gameObject.SetActive(false);
		MoveBus(bus.transform.position.z, 16f);
		MoveBus(car.transform.position.z, car.transform.position.x - 3f);
		Assert.False(car.swear.gameObject.activeSelf);
	}

	[Fact]
	public void RoadsideGroupGoesWhenLeftBehindAndComesBackResetWithFlashingLights()
	{
		Race();
		Host.Frames(100);
		road.polisAndKukaProbabality = 100;
		MoveBus(261f);
		var group = road.polisAndKukaRight.GetComponent<PolisAndKukaManager>();
		Transform row = group.kuka.transform, cone = row.GetChild(0);
		Vector3 coneStart = cone.localPosition;
		cone.localPosition += Vector3.right;
		row.localPosition = Vector3.forward;
		group.polis.crashed = true;
		// 120 behind the minibus the group hides; the next part ahead takes it back, reset.
		MoveBus(504f + 121f);
		Assert.False(group.gameObject.activeSelf);
		Host.Frame();
		Assert.Equal(new Vector3(11.5f, 744f), XZ(group.gameObject));
		Assert.Equal((coneStart, Vector3.zero, false), (cone.localPosition, row.localPosition, group.polis.crashed));
		Assert.Equal(180f, row.localRotation.eulerAngles.y, 3);
		PoliceLights lights = group.polis.GetComponent<PoliceLights>();
		Assert.Equal((true, false), (lights.red.activeSelf, lights.blue.activeSelf));
		Host.Frames(12);
		Assert.Equal((false, true), (lights.red.activeSelf, lights.blue.activeSelf));
		// Hit by the minibus, the police car is crashed; the group stays while it is in view.
		MoveBus(744f - 4.1f, 11.5f);
		Assert.True(group.polis.crashed && group.gameObject.activeSelf);
	}

	[Fact]
	public void SpeedCameraSendsThePoliceCarWhichLeavesWhenTheZoneEnds()
	{
		Race(() => {
			RaceLevel.Build();
			// The scene's police car swears through the scene's bubbles, as the inspector wires it.
			var traffic = Object.FindObjectOfType<TrafficManager>();
			traffic.edsPolice.GetComponent<SelfDrive>().swearSource = traffic.swearSource;
			var zone = Child(null, "EDS", new Vector3(2f, 1f, 60f)).AddComponent<BoxCollider>();
			zone.tag = "EDS";
			zone.size = new Vector3(12f, 4f, 20f);
			zone.isTrigger = true;
		});
		EDSController eds = Object.FindObjectOfType<EDSController>();
		SelfDrive police = Object.FindObjectOfType<TrafficManager>().edsPolice.GetComponent<SelfDrive>();
		Assert.True(Host.RunUntil(() => police.gameObject.activeSelf, 300) && eds.isEDSActive());
		// 6 behind the minibus, at the zone's x, at the minibus's top speed.
		Assert.Equal(new Vector3(2f, 0.78f, bus.transform.position.z - 6f), police.transform.position);
		Assert.Equal((true, false, bus.topSpeed), (police.isEDSPolice, police.isEDSEmpty, police.rigidbody.velocity.z));
		Assert.True(Host.RunUntil(() => !eds.isEDSActive(), 200));
		Host.Frame();
		Assert.True(police.isEDSEmpty && police.topSpeed > bus.topSpeed);
		Assert.True(Host.RunUntil(() => !police.gameObject.activeSelf, 1000));
	}

	// The other tracks' generator and traffic manager on the same road, with the same values.
	[Theory]
	[InlineData(1)]
	[InlineData(3)]
	public void OtherTracksRecycleTheRoadAndSpawnTrafficTheSameWay(int scene)
	{
		MonoBehaviour generator = null;
		Race(() => {
			RaceLevel.Build();
			var old = Object.FindObjectOfType<RoadGenerator>();
			var oldTraffic = Object.FindObjectOfType<TrafficManager>();
			generator = (MonoBehaviour)old.gameObject.AddComponent(scene == 1 ? typeof(RoadGeneratorScene1) : typeof(RoadGeneratorScene3));
			Component traffic = oldTraffic.gameObject.AddComponent(scene == 1 ? typeof(TrafficManagerScene1) : typeof(TrafficManagerScene3));
			foreach (var (from, to) in new (object, object)[] { (old, generator), (oldTraffic, traffic) })
				foreach (FieldInfo field in from.GetType().GetFields())
					if (to.GetType().GetField(field.Name)?.FieldType == field.FieldType)
						to.GetType().GetField(field.Name).SetValue(to, field.GetValue(from));
			traffic.GetType().GetField("roadGeneratorScene" + scene).SetValue(traffic, generator);
			if (scene == 1)
				foreach (Transform part in old.roads)
					part.SetParent(old.transform);
			Object.DestroyImmediate(old);
			Object.DestroyImmediate(oldTraffic);
		});
		var shown = (Road[])generator.GetType().GetField("displayingRoads").GetValue(generator);
		MoveBus(261f);
		// Scene 1 lays its parts 0.01 short of their length.
		Assert.Equal("PART01", shown[3].roadTransform.name);
		Assert.Equal(scene == 1 ? 479.96f : 480f, shown[3].roadTransform.position.z, 3);
		SelfDrive car = NextCar();
		Assert.Same(generator, scene == 1 ? (object)car.roadGeneratorScene1 : car.roadGeneratorScene3);
		Assert.Equal(100f, car.transform.position.z - bus.transform.position.z, 2);
	}
}
