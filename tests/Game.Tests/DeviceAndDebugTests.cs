/*
 * Tests for start-up and device handling: the intro popup, choosing Turkish or English assets from
 * the device language, detecting an iPad-shaped screen, Android-only moves and scales, sprite
 * sizes fitted to the camera width, the cross-promotion panel and the debug menu and frame-rate
 * manager. Each test sets Host's device values (language, screen size), builds the objects
 * involved, runs frames and then checks transforms, texts, panel states and PlayerPrefs keys.
 * BuildPromo and BuildDebugMenu hold the setup that several tests share, and the promo tests read
 * the panels it stores in fields.
 */
using UnityEngine;
using Xunit;
using static Fixture;

// Jobs 6, 26, 52 and 68: the intro popup, language and screen adaptation, the cross-promotion
// panel, and the debug menu and manager.
public class DeviceAndDebugTests
{
	public DeviceAndDebugTests()
	{
		Fixture.Restart();
	}

	static Camera MainCamera()
	{
		// The MainCamera tag is what Camera.main looks for.
		var go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		return go.AddComponent<Camera>();
	}

	[Fact]
	public void IntroPopUpIsDestroyedEvenOnAFreshInstallAndMarksTheLaunchSeen()
	{
		Fixture.Add<PlayerManager>();
		GameObject popup = Fixture.Add<IntroPopUp>().gameObject;
		// Even with no isFirstLaunch saved, one frame is enough for the popup to be destroyed and
		// for 1 to be written.
		Host.Frame();

		Assert.True(popup == null);
		Assert.Equal(1, PlayerPrefs.GetInt("isFirstLaunch"));
	}

	static readonly string[] EnglishLoadingLines = { "Dolmus is Preparing!", "Jetpacks are fueling!", "Turn on!", "Crash and Crush!" };
	static readonly string[] TurkishLoadingLines = {
		"Dolmuş Hazırlanıyor...", "Tekerlere Hava Basılıyor...", "Yağ Kontrolü Yapılıyor...",
		"Motor Aragaz Ses Tonu Kontrol Ediliyor...", "Radyo Çalışıyor", "Roketler Parlatılıyor...",
		"NOS Dolduruluyor", "Dolmuş ve Roketin Son Testleri Yapılıyor..." };

	[Theory]
	[InlineData(SystemLanguage.Turkish, true)]
	[InlineData(SystemLanguage.German, false)]
	public void ADeviceLanguageGivesTurkishOrEnglishMaterialsSizesAndLoadingLines(SystemLanguage device, bool turkish)
	{
		Host.SystemLanguage = device;
		Material tr = new Material(), en = new Material();
		Vector3 sizeTR = new Vector3(2, 1, 1), sizeEN = new Vector3(3, 1, 1);
		PlaneMeshChangerLang mesh = null;
		PlaneSizeChangerLang size = null;
		GUIText loading = null;
		Host.Build(() => {
			new GameObject("PlayerManager").AddComponent<PlayerManager>();
			var plane = new GameObject("Title");
			plane.AddComponent<Renderer>();
			mesh = plane.AddComponent<PlaneMeshChangerLang>();
			mesh.turkish = tr;
			mesh.english = en;
			size = plane.AddComponent<PlaneSizeChangerLang>();
			size.sizeTR = sizeTR;
			size.sizeEN = sizeEN;
			var preloader = new GameObject("Preloader");
			loading = preloader.AddComponent<GUIText>();
			preloader.AddComponent<PreloaderTextChanger>().preLoaderText = loading;
		});

		// Any device language other than Turkish is expected to come out as English, saved as the
		// enum's integer value.
		Assert.Equal((int)(turkish ? SystemLanguage.Turkish : SystemLanguage.English), PlayerPrefs.GetInt("selectedSystemLanguageString"));
		Assert.Same(turkish ? tr : en, mesh.renderer.material);
		Assert.Equal(turkish ? sizeTR : sizeEN, size.transform.localScale);
		// The preloader picks one line from its language's set, so the test only checks that the
		// text belongs to that set.
		Assert.Contains(loading.text, turkish ? TurkishLoadingLines : EnglishLoadingLines);
	}

	[Theory]
	[InlineData(1024, 768, true)]
	[InlineData(1379, 1000, true)]
	[InlineData(1295, 1000, false)]
	[InlineData(1395, 1000, false)]
	public void AFourByThreeScreenIsStoredAsAnIPadWhateverWasSaved(int width, int height, bool ipad)
	{
		// Ratios 1024/768 = 1.333 and 1379/1000 = 1.379 count as an iPad, while 1.295 and 1.395 do
		// not.
		Host.ScreenWidth = width;
		Host.ScreenHeight = height;
		// The saved flag starts as the opposite of the expected result, so the handler must
		// overwrite it.
		PlayerPrefs.SetInt("isipad", ipad ? 0 : 1);
		Host.Build(() => {
			MainCamera();
			new GameObject("Device").AddComponent<DeviceGenerationHandler>();
		});

		Assert.Equal(ipad ? 1 : 0, PlayerPrefs.GetInt("isipad"));
		Assert.Equal(ipad, DeviceGenerationHandler.IsIPAD());
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TargetDeviceChangersMoveAndScaleOnlyOnTheAndroidBuild(bool android)
	{
		Vector3 scale = new Vector3(2, 2, 1), place = new Vector3(4, 5, 0);
		TargetDeviceScaleChanger scaler = null;
		TargetDevicePositionChanger mover = null;
		Host.Build(() => {
			var footer = new GameObject("Footer");
			// At local zero under a footer at x 100, both children sit at world x 100 until a
			// changer moves them.
			footer.transform.position = new Vector3(100, 0, 0);
			scaler = Child(footer, "Logo").AddComponent<TargetDeviceScaleChanger>();
			scaler.newScale = scale;
			scaler.newPosition = place;
			scaler.isAndroidBuild = android;
			mover = Child(footer, "Horn").AddComponent<TargetDevicePositionChanger>();
			mover.newPosition = place;
			mover.isAndroidBuild = android;
			// The mover is built disabled so its position can be checked before enabling it.
			mover.enabled = false;
		});
		Assert.Equal(new Vector3(100, 0, 0), mover.transform.position);

		// Enabling the mover is what makes it move, on the Android build only.
		mover.enabled = true;

		Assert.Equal(android ? scale : Vector3.one, scaler.transform.localScale);
		Assert.Equal(android ? place : new Vector3(100, 0, 0), scaler.transform.position);
		Assert.Equal(android ? place : new Vector3(100, 0, 0), mover.transform.position);
	}

	// The camera's half width is 1280/720 of its orthographic size: 9.33 at 5.25, 12.44 at 7.
	// A scaler leaves the sprite alone when that floors to the floor of its reference width.
	[Theory]
	[InlineData(5.25f, 1.500f, 2.250f, 1.500f, 2.000f)]
	[InlineData(7f, 2.000f, 3.000f, 2.000f, 2.667f)]
	public void SpritesAreRescaledToTheCameraWidth(float orthographicSize, float byScaleX, float byScaleY, float byHorizontalX, float scaleUpX)
	{
		// At size 5.25 the factor 9.33 / 12.44 = 0.75 takes 2 to 1.5 and 3 to 2.25, and the
		// up-scaler leaves 2 alone; at size 7 the up-scaler's factor 12.44 / 9.33 = 1.333 takes 2
		// to 2.667, and the other two leave 2 alone.
		Transform byScale = null, byHorizontal = null, scaleUp = null;
		Host.Build(() => {
			MainCamera().orthographicSize = orthographicSize;
			byScale = new GameObject("A").AddComponent<SpriteSizeChangerByScale>().transform;
			byHorizontal = new GameObject("B").AddComponent<SpriteSizeChangerByHorizontalScale>().transform;
			scaleUp = new GameObject("C").AddComponent<SpriteSizeChangerByHorizontalScaleScaleUp>().transform;
			foreach (Transform t in new[] { byScale, byHorizontal, scaleUp })
				t.localScale = new Vector3(2, 3, 1);
		});
		Host.Frame();

		Assert.Equal(byScaleX, byScale.localScale.x, 3);
		Assert.Equal(byScaleY, byScale.localScale.y, 3);
		Assert.Equal(byHorizontalX, byHorizontal.localScale.x, 3);
		// The horizontal scalers change only x and keep y at 3.
		Assert.Equal(3f, byHorizontal.localScale.y);
		Assert.Equal(scaleUpX, scaleUp.localScale.x, 3);
		Assert.Equal(3f, scaleUp.localScale.y);
	}

	[Fact]
	public void AnchorSizeChangerRemovesItselfAndLeavesTheAnchor()
	{
		AnchorSizeChangerByDevice changer = Fixture.Add<AnchorSizeChangerByDevice>();
		UIAnchor anchor = changer.anchor = changer.gameObject.AddComponent<UIAnchor>();
		// After one frame the changer has removed itself, and the anchor it pointed at is still
		// there.
		Host.Frame();

		Assert.True(changer == null);
		Assert.True(anchor != null);
	}

	/// <summary>
	/// Panels stored by BuildPromo, which the promo tests read.
	/// </summary>
	GameObject warning, promo, menu, footer;

	/// <summary>
	/// The close button is a child of the promo panel, and the promo needs a collider so that a
	/// mouse-down reaches its link. One frame runs so the check has acted before the test reads the
	/// panels.
	/// </summary>
	AdMobCrossPromoCheck BuildPromo(bool active = true)
	{
		AdMobCrossPromoCheck check = null;
		Host.Build(() => {
			var root = new GameObject("Menu Root");
			check = root.AddComponent<AdMobCrossPromoCheck>();
			check.isCrossPromoAdActive = active;
			check.WarningPanel = warning = Child(root, "Warning");
			check.PromoPanel = promo = Child(root, "Promo");
			check.MenuPanel = menu = Child(root, "Menu");
			check.FooterPanel = footer = Child(root, "Footer");
			promo.AddComponent<BoxCollider>();
			CrossPromoAdLink link = promo.AddComponent<CrossPromoAdLink>();
			link.crossPromoAdress = "https://example.com/other-game";
			link.MenuPanel = menu;
			link.FooterPanel = footer;
			CrossPromoAdDismissLink dismiss = Child(promo, "Close").AddComponent<CrossPromoAdDismissLink>();
			dismiss.PromoPanel = promo;
			dismiss.MenuPanel = menu;
			dismiss.FooterPanel = footer;
		});
		Host.Frame();
		return check;
	}

	[Fact]
	public void PromoShowsOnTheFirstStartAndALinkTapOpensItsAddressAndRestoresTheMenu()
	{
		// With no count saved, the first start destroys the warning, shows the promo, hides the
		// menu and footer and saves a count of 1.
		BuildPromo();
		Assert.True(warning == null);
		Assert.True(promo.activeSelf);
		Assert.False(menu.activeSelf || footer.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("ShowingCrossPromo"));

		Assert.True(Host.MouseDown(promo));

		// Host.OpenedUrls records each address the game asked to open.
		Assert.Equal(new[] { "https://example.com/other-game" }, Host.OpenedUrls);
		Assert.False(promo.activeSelf);
		Assert.True(menu.activeSelf && footer.activeSelf);
	}

	[Fact]
	public void DismissingThePromoRestoresTheMenuWithoutOpeningAnything()
	{
		BuildPromo();

		// Close is found by name under the promo, as BuildPromo created it.
		Assert.True(Host.Click(promo.transform.Find("Close").gameObject));

		Assert.Empty(Host.OpenedUrls);
		Assert.False(promo.activeSelf);
		Assert.True(menu.activeSelf && footer.activeSelf);
	}

	[Theory]
	[InlineData(4, false)]
	[InlineData(5, true)]
	[InlineData(10, true)]
	public void PromoShowsEveryFifthStart(int earlierStarts, bool shown)
	{
		// A start is shown when the saved count of earlier starts is 0, 5 or 10 but not 4, and in
		// each row the count goes up by one.
		PlayerPrefs.SetInt("ShowingCrossPromo", earlierStarts);
		BuildPromo();

		Assert.Equal(shown, promo.activeSelf);
		Assert.Equal(!shown, menu.activeSelf && footer.activeSelf);
		Assert.Equal(earlierStarts + 1, PlayerPrefs.GetInt("ShowingCrossPromo"));
	}

	[Fact]
	public void PromoSwitchedOffLeavesPanelsAndCountAlone()
	{
		// With the promo switched off, the warning survives, every panel stays active and no count
		// is written.
		BuildPromo(active: false);

		Assert.True(warning != null);
		Assert.True(promo.activeSelf && menu.activeSelf && footer.activeSelf);
		Assert.False(PlayerPrefs.HasKey("ShowingCrossPromo"));
	}

	DebugMenu BuildDebugMenu()
	{
		DebugMenu debug = null;
		Host.Build(() => {
			new GameObject("PlayerManager").AddComponent<PlayerManager>();
			debug = new GameObject("DebugMenu").AddComponent<DebugMenu>();
			debug.checkPointTime = Child(debug.gameObject, "CheckPointTime").AddComponent<GUIText>();
			debug.maxThrottle = Child(debug.gameObject, "MaxThrottle").AddComponent<GUIText>();
			debug.nosThrottle = Child(debug.gameObject, "NosThrottle").AddComponent<GUIText>();
			debug.minSpeed = Child(debug.gameObject, "MinSpeed").AddComponent<GUIText>();
			debug.topSpeed = Child(debug.gameObject, "TopSpeed").AddComponent<GUIText>();
			var loader = new GameObject("Loader").AddComponent<LoaderScreenLoader>();
			loader.engine = loader.gameObject.AddComponent<AudioSource>();
			// The loader is built disabled and handed to the menu; level 2 is expected to load
			// only after the start button is clicked.
			loader.enabled = false;
			debug.gameLoaderScript = loader;
		});
		return debug;
	}

	[Fact]
	public void DebugSlidersSetTheTuningValuesAndStartLoadsTheRace()
	{
		bool raceBuilt = false;
		// RegisterLevel lets the test see when level 2 is built.
		Host.RegisterLevel(2, () => raceBuilt = true);
		DebugMenu debug = BuildDebugMenu();
		Host.Frame();
		// The checkpoint time starts at 30.
		Assert.Equal("30", debug.checkPointTime.text);

		// Sliders at 35% to 70% of the width, in rows at 10, 23, 38, 53 and 68% of the height.
		Host.SlideGUI(new Vector2(600, 100), 42.7f);
		Host.SlideGUI(new Vector2(600, 200), 0.5f);
		Host.SlideGUI(new Vector2(600, 300), 0.75f);
		Host.SlideGUI(new Vector2(600, 420), 12f);
		Host.SlideGUI(new Vector2(600, 520), 45f);
		Host.Frame();

		Assert.Equal(42.7f, GameManager.checkPointTime);
		Assert.Equal(0.5f, GameManager.maxThrottle);
		Assert.Equal(0.75f, GameManager.nosThrottle);
		Assert.Equal(12f, GameManager.minSpeed);
		Assert.Equal(45f, GameManager.topSpeed);
		// The checkpoint label drops the fraction and shows 42 for 42.7, while the throttle labels
		// keep their decimals.
		Assert.Equal(new[] { "42", "0.5", "0.75", "12", "45" },
			new[] { debug.checkPointTime.text, debug.maxThrottle.text, debug.nosThrottle.text, debug.minSpeed.text, debug.topSpeed.text });

		// The start button sits at (640, 650); the load can take several frames, so up to 60 are
		// run.
		Host.ClickGUI(new Vector2(640, 650));
		Assert.True(Host.RunUntil(() => raceBuilt, 60));
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void UnsetSpeedsDefaultFromTheSelectedDriver()
	{
		// A speed of −1 counts as unset, and with driver 2 the menu fills in 35 and 15.
		GameManager.topSpeed = -1f;
		GameManager.minSpeed = -1f;
		GameManager.setSelectedDriver(2);
		BuildDebugMenu();
		Host.Frame();

		Assert.Equal(35f, GameManager.topSpeed);
		Assert.Equal(15f, GameManager.minSpeed);
	}

	[Theory]
	[InlineData(1f)]
	[InlineData(0.5f)]
	public void DebugManagerRunsAtSixtyNeverSleepsAndShowsTheRealFrameRate(float timeScale)
	{
		DebugManager manager = null;
		Host.Build(() => {
			manager = new GameObject("Debug").AddComponent<DebugManager>();
			manager.gameObject.AddComponent<GUIText>();
			manager.updateInterval = 0.5f;
		});
		// The time scale is changed after the build, so a rate of 50 at a scale of 0.5 shows the
		// manager measures real time.
		Time.timeScale = timeScale;
		Host.Frame();

		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Equal("0.00", manager.guiText.text);

		// A frame is 0.02 s of real time: 50 frames a second.
		Host.Frames(60);
		// Sixty frames of 0.02 s are 1.2 s, more than two 0.5 s intervals of 25 frames each, so
		// the label shows 50.00 at either time scale.
		Assert.Equal("50.00", manager.guiText.text);
	}
}
