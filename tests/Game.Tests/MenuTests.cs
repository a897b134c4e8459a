/*
 * Drives the menu chain through killMenu, resurrectMenu, activation and clicks, and checks which
 * menus and footers are shown and where their parts end up after given frame counts. The
 * constructor builds one shared scene with fixed timings: car killTime 0.5, missile delay 0.5,
 * time 3, killTime 1.5, and back delay 0.5. The tests add cards or buttons to it through helpers.
 * OpenTrackSelection copies the state a driver selection leaves, and the back-key and back-button
 * tests build on it. The checks treat one frame as 0.02 s.
 */
using UnityEngine;
using Xunit;
using static Fixture;

// Jobs 8, 10, 11 and 14: the menu chain (main menu, track selection, missile selection), its
// show and hide, the back key, and selecting a driver and a track.
public class MenuTests
{
	/// <summary>
	/// Each test gets new copies of these fields, because xUnit builds a fresh instance per test.
	/// </summary>
	FooterScript footer;
	MenuScript main;
	GameObject car, missiles, background, buyPanel;
	TrackSelection tracks;
	DriverAvatarAnim avatar;
	MissileSelectionMenu missileMenu;
	JetpackIntro jetpack;
	SelectedTexture selectedTrack;
	MenuSounds sounds;

	// The menu scene as level 1 wires it: footer, main menu with its car, track selection with its
	// back button, the driver avatar, the missile menu with its jetpack (both hidden), the
	// selected-track tick and the menu's sound bank.
	public MenuTests()
	{
		Fixture.Restart();
		// The PlayerManager is added before the build so the unlock calls in the tests, such as
		// setDriver2Open, have a manager to act on.
		Fixture.Add<PlayerManager>();
		Host.Build(() => {
			footer = new GameObject("Footer").AddComponent<FooterScript>();
			footer.footerMenus = new[] { Child(footer.gameObject, "MainFooter"), Child(footer.gameObject, "MissileFooter"), Child(footer.gameObject, "GarageFooter") };

			car = new GameObject("Car");
			CarIntro carIntro = new GameObject("MainMenu").AddComponent<CarIntro>();
			carIntro.cars = new[] { car };
			carIntro.killTime = 0.5f;
			main = carIntro.gameObject.AddComponent<MenuScript>();
			main.footerScript = footer;
			main.carIntro = carIntro;

			avatar = new GameObject("DriverAvatar").AddComponent<DriverAvatarAnim>();
			avatar.selectedOffset = Vector3.up;

			tracks = new GameObject("TrackSelectionMenu").AddComponent<TrackSelection>();
			MainMenuSelection back = Child(tracks.gameObject, "Back").AddComponent<MainMenuSelection>();
			back.delay = 0.5f;
			back.mainMenu = main.gameObject;
			back.trackSelectionMenu = tracks.gameObject;
			back.menuScript = main;
			back.trackSelection = tracks;
			back.driverAnim = avatar;
			// The track menu and the missile menu are hidden after wiring, so each test opens them
			// itself.
			tracks.gameObject.SetActive(false);

			missileMenu = new GameObject("MissileSelectionMenu").AddComponent<MissileSelectionMenu>();
			GameObject menu = missileMenu.gameObject;
			missileMenu.missiles = missiles = Child(menu, "Missiles", new Vector3(0, 1, 0));
			missileMenu.repairer = Child(menu, "Repairer", new Vector3(0, -1, 0));
			missileMenu.dolmusPanel = Child(menu, "DolmusPanel", new Vector3(3, 0, 0));
			missileMenu.background = background = Child(menu, "Background", new Vector3(0, 0, 5));
			missileMenu.menuIntroSound = missileMenu.missileIntroSound = missileMenu.jetPackSound = menu.AddComponent<AudioSource>();
			missileMenu.footerScript = footer;
			missileMenu.footerMenu = footer.footerMenus[1];
			missileMenu.delay = 0.5f;
			// With time 3 the missile menu comes in in 1 s stages after its 0.5 s delay.
			missileMenu.time = 3f;
			missileMenu.killTime = 1.5f;
			missileMenu.jetpackIntro = jetpack = Child(menu, "Jetpack", new Vector3(0, 2, 0)).AddComponent<JetpackIntro>();
			jetpack.time = 1f;
			jetpack.killTime = 1f;
			menu.SetActive(false);

			selectedTrack = new GameObject("SelectedTrack").AddComponent<SelectedTexture>();
			selectedTrack.gameObject.AddComponent<BoxCollider>();
			selectedTrack.renderer = selectedTrack.gameObject.AddComponent<SpriteRenderer>();
			selectedTrack.sprites = new[] { new Sprite(), new Sprite(), new Sprite() };
			sounds = new GameObject("MenuSounds").AddComponent<MenuSounds>();
			sounds.gameObject.AddComponent<AudioSource>();
			sounds.clips = new[] { new AudioClip(), new AudioClip(), new AudioClip() };

			buyPanel = new GameObject("BuyPanel");
			buyPanel.SetActive(false);
		});
		// One frame lets every component start before any test runs.
		Host.Frame();
	}

	/// <summary>
	/// Returns true only when the given index alone is active. An index outside the array needs
	/// every footer to be off.
	/// </summary>
	bool FooterShows(int index)
	{
		for (int i = 0; i < footer.footerMenus.Length; i++)
			if (footer.footerMenus[i].activeSelf != (i == index))
				return false;
		return true;
	}

	[Fact]
	public void KillingAndResurrectingMenusSlidesTheirPartsOutAndBackIn()
	{
		Assert.True(FooterShows(0));

		main.killMenu();
		Assert.False(main.gameObject.activeSelf);
		Host.Frames(30);
		// After 30 frames (0.6 s), past the 0.5 s killTime, the car is 20 units to the right.
		Near(new Vector3(20, 0, 0), car.transform.position);

		// The missile menu comes in in three stages of time/3 after its delay: background, missiles, the rest.
		missileMenu.gameObject.SetActive(true);
		Assert.True(FooterShows(1));
		// The background starts one unit below its place and the jetpack 20 units to the right.
		Near(new Vector3(0, -1, 5), background.transform.position);
		Near(new Vector3(20, 2, 0), jetpack.transform.position);
		// Eighty frames is 1.6 s: the 0.5 s delay plus the first 1 s stage brings the background
		// home, while the missiles are still sliding in.
		Host.Frames(80);
		Near(new Vector3(0, 0, 5), background.transform.position);
		Assert.True(missiles.transform.position.x > 0.5f);
		// After 180 frames in total (3.6 s), past 0.5 plus 3, every part is back at its set
		// position.
		Host.Frames(100);
		Near(new Vector3(0, 1, 0), missiles.transform.position);
		Near(new Vector3(3, 0, 0), missileMenu.dolmusPanel.transform.position);
		Near(new Vector3(0, 2, 0), jetpack.transform.position);

		missileMenu.killMenu();
		// At 70 frames (1.4 s) the menu is still active, with the missiles one unit right, the
		// background one unit up and the jetpack gone. At 80 frames (1.6 s), past the 1.5 s
		// killTime, the menu is off.
		Host.Frames(70);
		Assert.True(missileMenu.gameObject.activeSelf);
		Near(new Vector3(1, 1, 0), missiles.transform.position);
		Near(new Vector3(0, 1, 5), background.transform.position);
		Assert.False(jetpack.gameObject.activeSelf);
		Host.Frames(10);
		Assert.False(missileMenu.gameObject.activeSelf);

		// resurrectMenu comes before SetActive, so the menu comes in again rather than staying
		// killed.
		missileMenu.resurrectMenu();
		missileMenu.gameObject.SetActive(true);
		Host.Frames(80);
		Assert.True(missileMenu.gameObject.activeSelf);
		Near(new Vector3(0, 0, 5), background.transform.position);

		main.resurrectMenu();
		// The main menu's footer and car come back in the same call, with no frames needed.
		main.gameObject.SetActive(true);
		Assert.True(FooterShows(0));
		Near(Vector3.zero, car.transform.position);
	}

	// As a driver's selection leaves it: main menu killed, track menu up, avatar selected, another footer.
	void OpenTrackSelection()
	{
		main.killMenu();
		tracks.gameObject.SetActive(true);
		avatar.SelectAnim();
		footer.ActivateFooterMenu(2);
		// Twenty frames are enough for the avatar to reach its selected offset.
		Host.Frames(20);
		Near(Vector3.up, avatar.transform.localPosition);
	}

	[Fact]
	public void EscapeAfterTheDelayGoesBackFromTrackSelectionToTheMainMenu()
	{
		OpenTrackSelection();
		// Ten more frames make 0.6 s since the track menu opened, past the back button's 0.5 s
		// delay.
		Host.Frames(10);

		Host.PressKey(KeyCode.Escape);
		Host.Frame();

		Assert.True(main.gameObject.activeSelf);
		Assert.True(main.isNotKilled());
		Assert.False(tracks.gameObject.activeSelf);
		Assert.True(FooterShows(0));
		Near(Vector3.zero, car.transform.position);
		Host.Frames(20);
		Near(Vector3.zero, avatar.transform.localPosition);
	}

	[Fact]
	public void EscapeWithinTheDelayIsIgnored()
	{
		OpenTrackSelection();

		// Only 0.4 s has passed here, under the 0.5 s delay, so Escape does nothing.
		Host.PressKey(KeyCode.Escape);
		Host.Frame();

		Assert.False(main.gameObject.activeSelf);
		Assert.True(tracks.gameObject.activeSelf);
	}

	[Fact]
	public void BackButtonHidesItsListThenShowsTheOtherSoAnObjectInBothEndsShown()
	{
		OpenTrackSelection();
		GameObject back = null;
		Host.Build(() => {
			back = Child(tracks.gameObject, "BackButton");
			BackButton button = back.AddComponent<BackButton>();
			// The main menu is in both lists. It ends up shown, so the deactivate list runs before
			// the activate list.
			button.deactivate = new[] { tracks.gameObject, main.gameObject };
			button.activate = new[] { main.gameObject };
		});

		Host.Click(back);

		Assert.False(tracks.gameObject.activeSelf);
		Assert.True(main.gameObject.activeSelf);
	}

	// A driver card in the main menu: cardIndex is one-based (1 is always open), driverIndex the driver it selects.
	GameObject DriverCard(int cardIndex, int driverIndex)
	{
		GameObject card = null;
		Host.Build(() => {
			// The card is a child of the main menu, so it is only clickable while that menu is
			// active.
			card = Child(main.gameObject, "Driver" + driverIndex);
			TrackSelectEnable select = card.AddComponent<TrackSelectEnable>();
			select.driverIndex = driverIndex;
			select.menuScript = main;
			select.trackSelectionMenu = tracks.gameObject;
			ScrollTriggerOnClickDriver trigger = card.AddComponent<ScrollTriggerOnClickDriver>();
			trigger.DriverIndex = cardIndex;
			trigger.TriggerScript = select;
			trigger.BuyPanel = buyPanel;
		});
		return card;
	}

	[Fact]
	public void AnOpenDriverIsSelectedAndTrackSelectionReplacesTheMainMenu()
	{
		PlayerManager.setDriver2Open(true);
		// Card 3 opens only after setDriver2Open. It selects driver 2.
		GameObject card = DriverCard(3, 2);
		// Sixty frames take the card past its one-second delay after enable.
		Host.Frames(60);

		Assert.True(Host.Click(card));

		Assert.Equal(2, GameManager.getSelectedDriver());
		Assert.True(tracks.gameObject.activeSelf);
		Assert.False(main.gameObject.activeSelf);
		Assert.False(main.isNotKilled());
		Assert.False(buyPanel.activeSelf);
	}

	[Fact]
	public void ALockedDriverOpensItsBuyPanel()
	{
		// Nothing unlocks card 4, so the click shows the buy panel and the selected driver stays
		// at 0.
		GameObject card = DriverCard(4, 3);
		Host.Frames(60);

		Host.Click(card);

		Assert.True(buyPanel.activeSelf);
		Assert.Equal(0, GameManager.getSelectedDriver());
		Assert.True(main.gameObject.activeSelf);
		Assert.False(tracks.gameObject.activeSelf);
	}

	[Fact]
	public void DriverClicksInTheFirstSecondAfterEnableAreIgnored()
	{
		GameObject card = DriverCard(1, 0);
		// At 49 frames the click is ignored. At 52 frames card 1, which needs no unlock, is
		// accepted.
		Host.Frames(49);

		Host.Click(card);
		Assert.True(main.gameObject.activeSelf);

		Host.Frames(3);
		Host.Click(card);
		Assert.False(main.gameObject.activeSelf);
		Assert.True(tracks.gameObject.activeSelf);
	}

	// A track card in the open track menu, with the hidden button object that selects the track when enabled.
	GameObject TrackCard(int trackIndex)
	{
		GameObject card = null;
		Host.Build(() => {
			MissileSelectionMenuButton button = Child(tracks.gameObject, "MissileSelectionMenuButton").AddComponent<MissileSelectionMenuButton>();
			button.id = trackIndex;
			button.missileSelectionMenu = missileMenu.gameObject;
			button.selectedTrack = selectedTrack;
			button.trackSelection = tracks;
			button.trackAnim = avatar;
			button.sound = sounds;
			// The button object starts hidden. The track card enables it, and it makes the
			// selection when it is enabled.
			button.gameObject.SetActive(false);
			card = Child(tracks.gameObject, "Track" + trackIndex);
			ScrollTriggerOnClickTrack trigger = card.AddComponent<ScrollTriggerOnClickTrack>();
			trigger.TrackIndex = trackIndex;
			trigger.ObjectToEnable = button.gameObject;
			trigger.BuyPanel = buyPanel;
			tracks.gameObject.SetActive(true);
		});
		// Sixty frames let the newly opened track menu's cards pass their delay.
		Host.Frames(60);
		return card;
	}

	[Fact]
	public void AnOpenTrackIsSelectedAndTheMissileMenuOpens()
	{
		PlayerManager.setTrack1Open(true);
		GameObject card = TrackCard(1);
		Assert.Null(selectedTrack.renderer.sprite);

		Host.Click(card);

		Assert.Equal(1, GameManager.getSelectedTrack());
		// The tick's sprite is picked by track index, so track 1 shows sprites[1] and plays
		// clips[1].
		Assert.Same(selectedTrack.sprites[1], selectedTrack.renderer.sprite);
		Assert.True(selectedTrack.collider.enabled);
		Assert.Same(sounds.clips[1], sounds.audio.LastOneShot);
		Assert.Contains("Flurry event: Selected Track : 1", Host.Logs);
		Assert.False(tracks.gameObject.activeSelf);
		Assert.True(missileMenu.gameObject.activeSelf);
		Assert.False(buyPanel.activeSelf);
		// The avatar keeps its selected offset while the missile menu opens.
		Host.Frames(20);
		Near(Vector3.up, avatar.transform.localPosition);
	}

	[Fact]
	public void ALockedTrackOpensItsBuyPanel()
	{
		// No unlock is called for track 2, so the click opens the buy panel and both menus stay as
		// they were.
		GameObject card = TrackCard(2);

		Host.Click(card);

		Assert.True(buyPanel.activeSelf);
		Assert.Equal(0, GameManager.getSelectedTrack());
		Assert.True(tracks.gameObject.activeSelf);
		Assert.False(missileMenu.gameObject.activeSelf);
	}
}
