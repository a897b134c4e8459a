/*
 * Drives a built race (RaceTests.Race) frame by frame through Host to check crashes and their
 * after-effects. It also covers nitro versus side and head-on hits, cones and tagless obstacles,
 * the countdown timer, checkpoints, and passenger coins. The helpers find a checkpoint pass by
 * watching the gate jump ahead, find the coin sounds and count the visible reserve icons. The
 * tests share static state (GameManager.checkPointTime, PlayerManager money, PlayerPrefs), which
 * the fixture restart in the constructor resets before each test.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 34 to 37 (and 33's hits under nitro): crashing, the checkpoint countdown, and picking up
// passenger coins, cashing them in at a checkpoint or losing them on a crash reset.
public class CheckpointTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance per test, so every test starts from a restarted fixture. Tests
	/// that set GameManager.checkPointTime must do so after this and before Race.
	/// </summary>
	public CheckpointTests() => Fixture.Restart();

	// The engine logs a script's exception and goes on: none may have been logged.
	public void Dispose() => Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));

	// The next checkpoint is moved just ahead of the minibus; the frames run until it is passed
	// (the checkpoint moves on). Returns the time left the frame before.
	static float PassCheckpoint(SimpleCarController bus)
	{
		// The gate is captured first because passing it moves this same transform ahead. A change
		// in its z from "at" is how the pass is detected.
		Transform gate = bus.checkPoint.nextCheckPoint;
		float at = bus.transform.position.z + 10f, left = 0f;
		gate.position = new Vector3(0f, 1f, at);
		// Gives up, failing the test, if the gate has not moved within 50 frames.
		Assert.True(Host.RunUntil(() => {
			if (gate.position.z != at)
				return true;
			// Read on every frame before the pass, so the caller gets the time left just before
			// the checkpoint bonus is added.
			left = bus.checkPoint.remainingTime;
			return false;
		}, 50));
		return left;
	}

	// The clip last played by the coin sound of that name.
	static AudioClip Played(string name) => Array.Find(RaceLevel.Passengers.coinSound.GetComponentsInChildren<AudioSource>(), source => source.name == name).LastOneShot;

	[Fact]
	public void HittingACarCrashesTheMinibusAndTheContinuePopupFollowsTwoSecondsLater()
	{
		// The hundred frames let the bus gain speed before a car is placed with offsets 0 and 8
		// from it.
		SimpleCarController bus = RaceTests.Race();
		Host.Frames(100);
		GameObject car = RaceTests.Car(bus, 0f, 8f);
		Assert.True(Host.RunUntil(() => bus.crashed, 30));
		// The crash moment and speed are kept so the 2-second popup delay and the slowdown can be
		// measured later.
		float crashed = Time.time, speed = RaceTests.Speed(bus);
		string timer = RaceLevel.TimerLabel.text;

		// The crash effects are checked one frame later. The explosion lies between bus and car,
		// the hit car's constraints are released and the EDS controller is switched off.
		Host.Frame();
		GameObject explosion = bus.explode.explosion;
		Assert.True(explosion.activeSelf);
		Assert.InRange(explosion.transform.position.z, bus.transform.position.z, car.transform.position.z);
		Assert.True(bus.crashingParticle.particleSystem.isPlaying);
		Assert.Equal("Crash", Object.FindObjectOfType<CrashSoundController>().audio.LastOneShot.name);
		Assert.True(RaceLevel.Passengers.NumOfCoins() > 0);
		Assert.StartsWith("PassengerCrashLine", bus.dolmuscuSoundResources.voice.LastOneShot.name);
		Assert.Equal(RigidbodyConstraints.None, car.rigidbody.constraints);
		Assert.False(bus.edsController.enabled);

		Assert.True(Host.RunUntil(() => RaceLevel.PopUp.activeSelf, 150));
		// xUnit rounds both values to one decimal, so the popup must appear when the elapsed time
		// rounds to 2.0.
		Assert.Equal(2f, Time.time - crashed, 1);
		Assert.True(RaceLevel.ContinueScreen.activeSelf);
		Assert.True(bus.checkPoint.isCountdownStopped);
		// An unchanged label shows the countdown stopped at the crash.
		Assert.Equal(timer, RaceLevel.TimerLabel.text);
		Assert.True(RaceTests.Speed(bus) < speed * 0.5f);
	}

	[Fact]
	public void UnderNitroASideHitIsShruggedOffAndEarnsNoChargeButAHeadOnHitCrashes()
	{
		SimpleCarController bus = RaceTests.Race();
		Host.Frames(100);
		// A close pass followed by a tap at (1000, 300) starts nitro, as the second half of this
		// test checks.
		RaceTests.PassClose(bus);
		RaceTests.Tap(1000f, 300f);

		GameObject beside = RaceTests.Car(bus, 1.8f, 0f);
		// The side car falls 8 behind without a crash and keeps its FreezePositionY constraint,
		// unlike a car hit in a crash.
		Assert.True(Host.RunUntil(() => beside.transform.position.z < bus.transform.position.z - 8f, 50));
		Assert.False(bus.crashed);
		Assert.Equal(RigidbodyConstraints.FreezePositionY, beside.rigidbody.constraints);
		Assert.True(Host.RunUntil(() => !bus.isUsingNos(), 150));
		// Once nitro has run out, a tap no longer starts it: the shrugged-off hit earned no
		// charge.
		RaceTests.Tap(1000f, 300f);
		Assert.False(bus.isUsingNos());

		RaceTests.PassClose(bus);
		RaceTests.Tap(1000f, 300f);
		Assert.True(bus.isUsingNos());
		// Under nitro, a car at offsets 1 and 10 still crashes the bus with an explosion.
		RaceTests.Car(bus, 1f, 10f);
		Assert.True(Host.RunUntil(() => bus.crashed, 30));
		Assert.True(bus.explode.explosion.activeSelf);
	}

	[Fact]
	public void AConeOnlyKnocksButAnObstacleAheadCrashesWithoutAnExplosion()
	{
		SimpleCarController bus = RaceTests.Race();
		Host.Frames(100);
		// A car tagged "Kuka" is only knocked aside with its sound. The same car left "Untagged"
		// crashes the bus with particles but no explosion.
		GameObject cone = RaceTests.Car(bus, 0f, 8f, "Kuka");
		Assert.True(Host.RunUntil(() => cone.transform.position.z < bus.transform.position.z - 8f, 50));
		Assert.False(bus.crashed);
		Assert.Equal("Kuka", Object.FindObjectOfType<KukaSoundController>().audio.LastOneShot.name);

		RaceTests.Car(bus, 0f, 8f, "Untagged");
		Assert.True(Host.RunUntil(() => bus.crashed, 30));
		Host.Frame();
		Assert.False(bus.explode.explosion.activeSelf);
		Assert.True(bus.crashingParticle.particleSystem.isPlaying);
	}

	[Fact]
	public void TheTimerCountsDownFromTheCheckpointTimeAndEachCoinHeldAddsHalfASecond()
	{
		// The debug menu's slider sets the time a run starts with (30 s in the game).
		GameManager.checkPointTime = 75.385f;
		SimpleCarController bus = RaceTests.Race();
		Host.Frame();
		// Fifty frames take off exactly one second, so a frame is 0.02 s. After one frame, 75.385
		// - 0.02 = 75.365 shows as 01 : 15 : 36, that is minutes, seconds and truncated
		// hundredths.
		Assert.Equal("01 : 15 : 36\0", RaceLevel.TimerLabel.text);
		Host.Frames(50);
		Assert.Equal("01 : 14 : 36\0", RaceLevel.TimerLabel.text);

		Assert.True(Host.RunUntil(() => RaceLevel.Passengers.NumOfCoins() == 2, 200));
		Host.Frame();
		// With two coins held, the time left is 75.385 + 2 × 0.5 - Time.time, checked to three
		// decimals.
		Assert.Equal(75.385f + 2 * 0.5f - Time.time, bus.checkPoint.remainingTime, 3);
	}

	[Fact]
	public void PassingACheckpointAddsTimeRaisesTheTopSpeedAndMovesItAhead()
	{
		SimpleCarController bus = RaceTests.Race();
		Host.Frames(20);
		Transform gate = bus.checkPoint.nextCheckPoint;
		// The first gate starts at z 840.
		Assert.Equal(840f, gate.position.z);

		float left = PassCheckpoint(bus);
		// The pass adds 17 s to the time left on the frame before.
		Assert.Equal(left + 17f, bus.checkPoint.remainingTime, 3);
		Assert.InRange(gate.position.z - bus.transform.position.z, 630f - 10f, 1050f);
		// The top speed rises from 40 to 42; a run that has timed out stays at 40, as the timeout
		// test shows.
		Assert.Equal(42f, bus.topSpeed);
		Assert.True(bus.checkPoint.checkpointSound.isPlaying);
		Assert.True(bus.checkPoint.checkpointUILeft.activeSelf && bus.checkPoint.checkpointUIRight.activeSelf);
		// The two checkpoint banners are gone within 110 frames, 2.2 s.
		Host.Frames(110);
		Assert.False(bus.checkPoint.checkpointUILeft.activeSelf || bus.checkPoint.checkpointUIRight.activeSelf);
	}

	[Fact]
	public void AtZeroTheMinibusTimesOutAndALaterCheckpointGivesNothing()
	{
		// Three seconds is 150 frames, well inside the 300 allowed for the timeout.
		GameManager.checkPointTime = 3f;
		SimpleCarController bus = RaceTests.Race();
		Assert.True(Host.RunUntil(() => bus.crashed, 300));
		Assert.True(bus.isTimeOut);
		Assert.Equal("00 : 00 : 00", RaceLevel.TimerLabel.text);
		// No explosion; the popup shows at once, its 2 s counted from the last crash (none).
		Host.Frame();
		Assert.True(RaceLevel.PopUp.activeSelf);
		Assert.False(bus.explode.explosion.activeSelf || bus.crashingParticle.particleSystem.isPlaying);

		Transform gate = bus.checkPoint.nextCheckPoint;
		// The gate is put 5 ahead. After 30 frames the bus is past it, yet the gate has not moved
		// ahead, the top speed stays 40 and the timer stays at zero.
		gate.position = new Vector3(0f, 1f, bus.transform.position.z + 5f);
		Host.Frames(30);
		Assert.True(gate.position.z < bus.transform.position.z);
		Assert.Equal(40f, bus.topSpeed);
		Assert.Equal("00 : 00 : 00", RaceLevel.TimerLabel.text);
	}

	// The coin icons shown in the reserve.
	static int Icons() => Array.FindAll(RaceLevel.Passengers.coinList, icon => icon.gameObject.activeSelf).Length;

	[Fact]
	public void DrivingThroughAPassengerCoinPutsItInTheReserve()
	{
		SimpleCarController bus = RaceTests.Race();
		CoinHandler slot = null;
		// Keeps the last CoinHandler in the displayed road parts whose local x is not 6. The
		// checks below follow that one.
		Assert.True(Host.RunUntil(() => RaceLevel.Passengers.NumOfCoins() == 1, 150));
		foreach (Road part in Object.FindObjectOfType<RoadGenerator>().displayingRoads)
			foreach (CoinHandler handler in part.roadTransform.GetComponentsInChildren<CoinHandler>())
				if (handler.transform.localPosition.x != 6f)
					slot = handler;

		Assert.NotNull(slot);
		Assert.Equal(1, Icons());
		// Either of the two coin sounds may have played.
		Assert.NotNull(Played("Coin1") ?? Played("Coin2"));
		// The coin flies from its lane toward the screen's right edge, 25 ahead of the camera.
		Vector3 edge = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 1.1f, Screen.height * 0.6f, 25f));
		// The taken coin must close at least a tenth of its distance to that edge point within one
		// frame.
		float distance = Vector3.Distance(edge, slot.transform.position);
		Host.Frame();
		Assert.True(Vector3.Distance(edge, slot.transform.position) < distance * 0.9f);
	}

	// Coins share their tint materials: one switched off leaves the others theirs.
	[Fact]
	public void ACoinSwitchedOffLeavesTheSharedCoinMaterials()
	{
		// A main camera and two coins, each with its own material, are enough for ChangeCoinColor
		// to run.
		var coins = new Renderer[2];
		Host.Build(() => {
			new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			for (int i = 0; i < 2; i++)
			{
				(coins[i] = Fixture.Child(null, "Coin", new Vector3(0f, 0f, 1300f)).AddComponent<Renderer>()).sharedMaterial = new Material();
				coins[i].gameObject.AddComponent<ChangeCoinColor>();
			}
		});
		coins[0].gameObject.SetActive(false);
		Host.Frame();
		Assert.True(coins[1].sharedMaterial != null);
	}

	[Fact]
	public void ACoinIsTakenOnceAndAFullReserveClosesTheRoadCoins()
	{
		RaceTests.Race();
		PassangerController passengers = RaceLevel.Passengers;
		Host.Frame();
		// AddCoin gives a non-zero point for a new id and Vector3.zero for an id already taken.
		// Ids 1 to 7 then fill the reserve to 8, so id 8 is refused as well.
		Assert.NotEqual(Vector3.zero, passengers.AddCoin(0, 300));
		Assert.Equal(Vector3.zero, passengers.AddCoin(0, 300));
		for (int id = 1; id < 8; id++)
			Assert.NotEqual(Vector3.zero, passengers.AddCoin(id, 300));
		Assert.Equal(Vector3.zero, passengers.AddCoin(8, 300));
		Assert.Equal(8, passengers.NumOfCoins());
		Assert.Equal(8, Icons());

		// One frame later every road coin's collider is off, so no more coins can be picked up.
		Host.Frame();
		foreach (Road part in Object.FindObjectOfType<RoadGenerator>().displayingRoads)
			foreach (CoinHandler slot in part.roadTransform.GetComponentsInChildren<CoinHandler>())
				Assert.False(slot.collider.enabled);
	}

	[Fact]
	public void CoinsHeldAtACheckpointArePaidIntoTheMoney()
	{
		SimpleCarController bus = RaceTests.Race();
		Assert.True(Host.RunUntil(() => RaceLevel.Passengers.NumOfCoins() == 2, 200));
		// Each run starts with 75000 money.
		Assert.Equal("75000", RaceLevel.MoneyLabel.text);
		// The HUD away from the origin; the icons not held stay where they are through the flush.
		Transform holder = RaceLevel.Passengers.moneyHolder;
		// The HUD parent is moved to x 10, and the local positions of the icons not held are
		// recorded so the flush can be shown to leave them alone.
		holder.parent.position = new Vector3(10f, 0f, 0f);
		Transform[] idle = Array.FindAll(RaceLevel.Passengers.coinList, icon => !icon.gameObject.activeSelf);
		Vector3[] idleAt = Array.ConvertAll(idle, icon => icon.localPosition);

		PassCheckpoint(bus);
		Assert.Equal(0, RaceLevel.Passengers.NumOfCoins());
		// Two coins at 300 each add 600: 75000 becomes 75600, saved to PlayerPrefs, and the coin
		// total becomes 2.
		Assert.Equal(75600, PlayerManager.GetMoney());
		Assert.Equal(75600, PlayerPrefs.GetInt("Money"));
		Assert.Equal(2, GameManager.getTotalCoin());
		Assert.Equal("Flush", Played("Flush").name);
		Assert.Equal("+ 300", RaceLevel.Passengers.floatingMoney.guiText.text);
		// The label counts up 71 a frame.
		Assert.Equal("75071", RaceLevel.MoneyLabel.text);
		// From 75071, eight more frames of 71 reach 75600, since 9 × 71 = 639 passes the 600 added
		// and the label stops at the total.
		Host.Frames(8);
		Assert.Equal("75600", RaceLevel.MoneyLabel.text);
		Host.Frames(50);
		// After the flush the holder is back at local x 0 inside the moved HUD.
		Assert.Equal(0f, holder.localPosition.x);
		for (int i = 0; i < idle.Length; i++)
			Assert.True(idle[i].gameObject.activeSelf || idle[i].localPosition == idleAt[i], idle[i].name);
	}

	[Fact]
	public void CoinsHeldAtACrashAreLostWhenTheRaceContinues()
	{
		SimpleCarController bus = RaceTests.Race();
		Assert.True(Host.RunUntil(() => RaceLevel.Passengers.NumOfCoins() == 2, 200));
		RaceTests.Car(bus, 0f, 8f);
		Assert.True(Host.RunUntil(() => RaceLevel.PopUp.activeSelf, 150));
		// The ContinueRace object is inactive, so it is found with includeInactive true and
		// switched on to continue the race.
		RaceLevel.PopUp.GetComponentsInChildren<ContinueRace>(true)[0].gameObject.SetActive(true);

		// Continuing clears the crash without an explosion. The held coins and their icons are
		// lost with the Waste sound.
		Assert.False(bus.crashed || bus.explode.explosion.activeSelf);
		Assert.Equal(0, RaceLevel.Passengers.NumOfCoins());
		Assert.Equal(0, Icons());
		Assert.Equal("Waste", Played("Waste").name);
		// A later checkpoint then pays nothing: money stays at 75000 and the coin total at 0.
		PassCheckpoint(bus);
		Assert.Equal(75000, PlayerManager.GetMoney());
		Assert.Equal(0, GameManager.getTotalCoin());
	}
}
