/*
 * Exercises menu buttons end to end by building small scenes through Host.Build, feeding clicks,
 * touches and frames through Host, then checking active flags, sprites, sounds, positions and log
 * lines. Each test starts from Fixture.Restart in the constructor, so shared game settings and
 * Host state do not carry over between tests. Frame counts are chosen around each component's
 * timer: the checks treat one frame as 0.02 s, so 50 frames make a second, and they sample just
 * before and just after a threshold. The swipe tests share Cards and SwipeLeft, so both start from
 * the same layout and gesture.
 */
using UnityEngine;
using Xunit;
using static Fixture;

// Jobs 7, 9 and 16: buttons that open and close panels, the main menu's vehicle-card swipe, and
// entering the garage with its category tabs.
public class MenuButtonTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so this reset runs before each one.
	/// </summary>
	public MenuButtonTests()
	{
		Fixture.Restart();
	}

	/// <summary>
	/// Targets start inactive, so the first toggle must switch them on and the check cannot pass by
	/// accident.
	/// </summary>
	static GameObject Hidden(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AButtonTogglesItsPanelWithItsSpriteLogsItsPathAndClicksIfSoundIsOn(bool soundFx)
	{
		// The sound setting is set before the button is built, so the click sees the value for
		// this case.
		GameManager.SetSoundFxActive(soundFx);
		ButtonControlGUI button = null;
		Host.Build(() => {
			// The Menu, Footer and ShopButton nesting gives the path that the second log line
			// joins with " -> ".
			button = Child(Child(new GameObject("Menu"), "Footer"), "ShopButton").AddComponent<ButtonControlGUI>();
			button.renderer = button.gameObject.AddComponent<SpriteRenderer>();
			button.buttonSound = button.gameObject.AddComponent<AudioSource>();
			button.normalTexture = button.renderer.sprite = new Sprite();
			button.onPressTexture = new Sprite();
			button.triggerObject = Hidden("Shop");
		});

		// The first click shows the panel and switches to the pressed sprite. The second click
		// below hides it and restores the normal sprite, so one button does both jobs.
		Host.Click(button.gameObject);
		Host.Frame();

		Assert.True(button.triggerObject.activeSelf);
		// The click sound plays only when sound effects are on: true gives isPlaying true, and
		// false gives false.
		Assert.Equal(soundFx, button.buttonSound.isPlaying);
		Assert.Same(button.onPressTexture, button.renderer.sprite);
		Assert.Contains("Flurry event: pressedButtonEvent | pressedButton = ShopButton", Host.Logs);
		Assert.Contains("Flurry event: Menu -> Footer -> ShopButton", Host.Logs);

		Host.Click(button.gameObject);
		Host.Frame();
		Assert.False(button.triggerObject.activeSelf);
		Assert.Same(button.normalTexture, button.renderer.sprite);
	}

	[Fact]
	public void ATextureButtonTogglesFromItsBackgroundAndFromAClick()
	{
		ButtonControlGUITexture button = null;
		GameObject background = null;
		Host.Build(() => {
			GameObject go = Child(new GameObject("Menu"), "SettingsButton");
			go.AddComponent<GUITexture>();
			button = go.AddComponent<ButtonControlGUITexture>();
			button.normalTexture = new Texture2D(1, 1);
			button.onPressTexture = new Texture2D(1, 1);
			button.triggerObject = Hidden("Settings");
			background = Child(go, "Background");
			background.AddComponent<BoxCollider>();
			// The background's collider takes the mouse press and passes it to the button, so
			// pressing the background works like clicking the button.
			background.AddComponent<ButtonBackgroundTrigger>().trigger = button;
		});

		// Mouse down on the background alone is enough to open the panel; no release is sent.
		Host.MouseDown(background);
		Host.Frame();
		Assert.True(button.triggerObject.activeSelf);
		Assert.Same(button.onPressTexture, button.guiTexture.texture);

		Host.Click(button.gameObject);
		Host.Frame();
		Assert.False(button.triggerObject.activeSelf);
		Assert.Same(button.normalTexture, button.guiTexture.texture);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AReleaseTurnsTheTargetOnOrOffAsShouldActivateSays(bool shouldActivate)
	{
		ButtonTriggerScript button = null;
		Sprite normal = new Sprite();
		Host.Build(() => {
			button = new GameObject("Button").AddComponent<ButtonTriggerScript>();
			button.gameObject.AddComponent<SpriteRenderer>().sprite = normal;
			button.onPressTexture = new Sprite();
			button.ShouldActivate = shouldActivate;
			button.TriggerObject = new GameObject("Panel");
			// The target starts in the opposite state to ShouldActivate, so the check proves the
			// release set it and did not just leave it.
			button.TriggerObject.SetActive(!shouldActivate);
		});

		Host.Click(button.gameObject);

		Assert.Equal(shouldActivate, button.TriggerObject.activeSelf);
		// After the release the renderer holds the normal sprite again, not onPressTexture.
		Assert.Same(normal, button.sRenderer.sprite);
	}

	[Fact]
	public void DelayedButtonsIgnoreClicksForASecondAfterEnable()
	{
		ButtonTriggerScript delayed = null, footer = null;
		Host.Build(() => {
			delayed = new GameObject("Delayed").AddComponent<ButtonTriggerScript>();
			delayed.shouldDelayTrigger = true;
			delayed.TriggerObject = Hidden("PanelA");
			footer = new GameObject("FooterButton").AddComponent<ButtonTriggerScript>();
			footer.gameObject.AddComponent<BoxCollider>();
			footer.gameObject.AddComponent<FooterButtonDelayActive>();
			footer.TriggerObject = Hidden("PanelB");
		});
		// At 48 frames (0.96 s) both buttons are still inside their one-second delay.
		Host.Frames(48);

		Host.Click(delayed.gameObject);
		// Click returns false here because the footer button does not react while its delay runs.
		Assert.False(Host.Click(footer.gameObject));
		Assert.False(delayed.TriggerObject.activeSelf || footer.TriggerObject.activeSelf);

		// Two more frames make 50, exactly one second, after which both buttons react.
		Host.Frames(2);
		Host.Click(delayed.gameObject);
		Assert.True(Host.Click(footer.gameObject));
		Assert.True(delayed.TriggerObject.activeSelf && footer.TriggerObject.activeSelf);
	}

	[Fact]
	public void AnAvatarOpensOnPressAndAPopupClosesWithItsCloseButton()
	{
		ButtonTriggerScriptAvatar avatar = null;
		ClosePopUp close = null;
		Host.Build(() => {
			avatar = new GameObject("Avatar").AddComponent<ButtonTriggerScriptAvatar>();
			avatar.audio = avatar.gameObject.AddComponent<AudioSource>();
			avatar.TriggerObject = Hidden("Popup");
			// The close button is a child of the popup it closes, so hiding the popup also hides
			// the button.
			close = Child(avatar.TriggerObject, "Close").AddComponent<ClosePopUp>();
			close.popup = avatar.TriggerObject.transform;
		});

		Host.Click(avatar.gameObject);
		Assert.True(avatar.TriggerObject.activeSelf);
		Assert.True(avatar.audio.isPlaying);

		Host.Click(close.gameObject);
		Assert.False(avatar.TriggerObject.activeSelf);
	}

	[Fact]
	public void APopUpCloserHidesItsPopupWhileActiveAndDestroyObjectRemovesItsTargetInTime()
	{
		PopUpCloser closer = null;
		GameObject doomed = null;
		Host.Build(() => {
			closer = Hidden("Covering").AddComponent<PopUpCloser>();
			closer.popUp = new GameObject("Popup");
			DestroyObject destroyer = new GameObject("Destroyer").AddComponent<DestroyObject>();
			destroyer.target = doomed = new GameObject("Splash");
			destroyer.activationTime = 0.5f;
		});

		// Showing the covering object hides the popup, and hiding it shows the popup again, so the
		// popup is visible only while nothing covers it.
		closer.gameObject.SetActive(true);
		Assert.False(closer.popUp.activeSelf);
		closer.gameObject.SetActive(false);
		Assert.True(closer.popUp.activeSelf);

		// At 24 frames (0.48 s) the target is still alive under the 0.5 s activation time. At 26
		// frames (0.52 s) it is gone.
		Host.Frames(24);
		// Unity's overloaded == makes a destroyed object compare equal to null, so these checks
		// see the destruction even though the reference is still held.
		Assert.True(doomed != null);
		Host.Frames(2);
		Assert.True(doomed == null);
	}

	// Main-menu cards on a 1024x768 screen: the 4:3 layout (960 px wide), cards of a 400x300 base
	// image, so the swipe area is 240 px wide from x 210 right of the layout's centre.
	static MainMenuSwipe Cards()
	{
		MainMenuSwipe swipe = null;
		(Host.ScreenWidth, Host.ScreenHeight) = (1024, 768);
		Host.Build(() => {
			GameObject go = new GameObject("VehicleCards");
			go.AddComponent<GUITexture>().texture = new Texture2D(400, 300);
			go.AddComponent<SwipeControlXY>();
			swipe = go.AddComponent<MainMenuSwipe>();
			swipe.baseImg = go.guiTexture;
			swipe.img = new[] { new GameObject("Card0").transform, new GameObject("Card1").transform };
			// The vehicles are roots placed in the world, not children of the cards, so the test
			// shows the swipe moves them separately.
			swipe.vehicles = new[] { Child(null, "Vehicle0", new Vector3(1, -1, 5)).transform, Child(null, "Vehicle1", new Vector3(2, -1, 5)).transform };
		});
		// One frame lets the components start before the test records the starting positions.
		Host.Frame();
		return swipe;
	}

	// A finger drags one card width (420 px) to the left across the cards, then lifts.
	static void SwipeLeft()
	{
		// The swipe area runs from x 722 to 962, which is 512 plus 210 plus 240. The touch begins
		// at 810, inside the area, and ends at 390, which is 420 px to the left.
		foreach (var step in new[] { (810f, TouchPhase.Began), (390f, TouchPhase.Moved), (390f, TouchPhase.Ended) })
		{
			Host.Touches = new[] { new Touch { fingerId = 0, position = new Vector2(step.Item1, 360), phase = step.Item2 } };
			Host.Frame();
		}
		Host.Touches = new Touch[0];
		// Sixty frames after the touch lifts give the smoothed value time to settle on the next
		// card.
		Host.Frames(60);
	}

	[Fact]
	public void SwipingLeftSlidesTheCardsAndVehiclesToTheNextCard()
	{
		MainMenuSwipe swipe = Cards();
		Vector3 card = swipe.img[1].position, vehicle = swipe.vehicles[1].position;

		SwipeLeft();

		// A full left swipe moves the smoothed value from card 0 to 1.
		Assert.Equal(1f, swipe.swipeCtrl.smoothValue.x);
		// A card moves 0.7 of the swipe area's width (240 of 960 px); a vehicle 3.4 x 0.8 units more.
		Near(card - new Vector3(0.175f, 0, 0), swipe.img[1].position);
		Near(vehicle - new Vector3(0.175f + 2.72f, 0, 0), swipe.vehicles[1].position);

		// Disabling the swipe component puts the card and the vehicle back where they started.
		swipe.enabled = false;
		Near(card, swipe.img[1].position);
		Near(vehicle, swipe.vehicles[1].position);
	}

	[Fact]
	public void NoSwipingWhileAPopupIsOpen()
	{
		MainMenuSwipe swipe = Cards();
		PopUpAwake popup = null;
		Host.Build(() => {
			SwipeActivator activator = new GameObject("SwipeActivator").AddComponent<SwipeActivator>();
			activator.swipeControl = swipe.swipeCtrl;
			popup = Hidden("Popup").AddComponent<PopUpAwake>();
			popup.swipe = activator;
		});

		// Opening the popup disables the swipe control through the activator, so the same gesture
		// leaves smoothValue at 0.
		popup.gameObject.SetActive(true);
		SwipeLeft();
		Assert.Equal(0f, swipe.swipeCtrl.smoothValue.x);

		popup.gameObject.SetActive(false);
		// After the popup closes, the same gesture runs from card 0 again and reaches 1.
		SwipeLeft();
		Assert.Equal(1f, swipe.swipeCtrl.smoothValue.x);
	}

	[Fact]
	public void EnteringTheGarageSlidesInVehicleAndMechanicThenShowsTheStartButton()
	{
		GarageMenuIntro garage = null;
		Host.Build(() => {
			FooterScript footer = new GameObject("Footer").AddComponent<FooterScript>();
			// The footer menus are in the order main, missile, garage. Opening the garage should
			// show only index 2.
			footer.footerMenus = new[] { Child(footer.gameObject, "MainFooter"), Child(footer.gameObject, "MissileFooter"), Child(footer.gameObject, "GarageFooter") };
			footer.garageScale = new Vector3(0.8f, 0.8f, 1f);
			GameObject go = Hidden("Garage");
			MissileSelectionMenu jetpacks = go.AddComponent<MissileSelectionMenu>();
			// Every panel field points at one child object and every sound field at one source,
			// because only the footer wiring is checked.
			jetpacks.missiles = jetpacks.repairer = jetpacks.dolmusPanel = jetpacks.background = Child(go, "Panels");
			jetpacks.menuIntroSound = jetpacks.missileIntroSound = jetpacks.jetPackSound = go.AddComponent<AudioSource>();
			jetpacks.footerScript = footer;
			jetpacks.footerMenu = footer.footerMenus[2];
			garage = go.AddComponent<GarageMenuIntro>();
			garage.footerScript = footer;
			garage.vehicle = Child(go, "Vehicle");
			garage.usta = Child(go, "Usta", new Vector3(2, 0, 0));
			garage.gameStartButton = Child(go, "StartButton");
			garage.avatarDriverCollider = new GameObject("Avatar").AddComponent<BoxCollider>();
			garage.avatarTabelaCollider = new GameObject("Tabela").AddComponent<BoxCollider>();
		});

		// Enabling the garage runs its intro at once: footer 2, garageScale, the driver collider
		// on, and the vehicle and mechanic moved off their spots.
		garage.gameObject.SetActive(true);

		FooterScript f = garage.footerScript;
		Assert.True(f.footerMenus[2].activeSelf && !f.footerMenus[0].activeSelf && !f.footerMenus[1].activeSelf);
		Near(new Vector3(0.8f, 0.8f, 1f), f.transform.localScale);
		Assert.True(garage.avatarDriverCollider.enabled);
		// The vehicle starts 20 units to the right and the mechanic 15 below its (2, 0, 0) spot.
		// Both slide back to their spots.
		Near(new Vector3(20, 0, 0), garage.vehicle.transform.localPosition);
		Near(new Vector3(2, -15, 0), garage.usta.transform.localPosition);
		// The sign collider is still off at 49 frames (0.98 s) and on at 51 (1.02 s).
		Host.Frames(49);
		Assert.False(garage.avatarTabelaCollider.enabled);
		Assert.False(garage.gameStartButton.activeSelf);
		Host.Frames(2);
		Assert.True(garage.avatarTabelaCollider.enabled);
		Near(new Vector3(0.8f, 0.8f, 1f), f.transform.localScale);

		// The start button must appear within 50 more frames. Time.time near 1.1 puts that at
		// about 55 frames in total.
		Assert.True(Host.RunUntil(() => garage.gameStartButton.activeSelf, 50));
		Assert.Equal(1.1f, Time.time, 2);
		Near(Vector3.zero, garage.vehicle.transform.localPosition);
		Near(new Vector3(2, 0, 0), garage.usta.transform.localPosition);
	}

	[Fact]
	public void AGarageTabPlaysItsClickAndShowsOnlyItsCategory()
	{
		ButtonTriggerGarageCategoryScript tab = null;
		Host.Build(() => {
			CarIntroSoundManager sounds = new GameObject("CarIntroSounds").AddComponent<CarIntroSoundManager>();
			sounds.gameObject.AddComponent<AudioSource>();
			sounds.clips = new[] { new AudioClip(), new AudioClip() };
			tab = new GameObject("HornTab").AddComponent<ButtonTriggerGarageCategoryScript>();
			tab.soundManager = sounds;
			tab.ObjectToEnable = Hidden("Horns");
			tab.ObjectToDisable = new[] { new GameObject("Vinyls"), new GameObject("Jetpacks") };
		});

		Host.Click(tab.gameObject);

		// A click plays the first clip as a one-shot, shows its own category and hides every
		// listed category.
		Assert.Same(tab.soundManager.clips[0], tab.soundManager.audio.LastOneShot);
		Assert.True(tab.ObjectToEnable.activeSelf);
		Assert.False(tab.ObjectToDisable[0].activeSelf || tab.ObjectToDisable[1].activeSelf);
	}
}
