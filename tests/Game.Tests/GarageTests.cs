/*
 * Tests for the garage: applying the saved jetpack, horn and vinly to the selected car, selecting
 * owned items, opening buy popups for locked ones, buying with coins, showing prices and buying
 * horn uses. BuildGarage wires a CustomizationsHandler to two cars, six jetpacks, 14 horn prefabs,
 * 20 cover materials and three tick groups, together with the money label, the coin popup, the
 * horn manager and the horn sounds. The tile builders and BuildShop add the selection tiles and
 * the popup-plus-buy-object chain that the purchase tests click through. After every test, Dispose
 * fails the test if the engine logged any script exception.
 */
using System;
using UnityEngine;
using Xunit;
using static Fixture;

// Jobs 17 to 22: the jetpack, horn and vinyl on the garage's car, selecting or buying them with
// coins, and buying horn uses.
public class GarageTests : IDisposable
{
	public GarageTests()
	{
		// Each test starts from empty prefs and first-value statics, with a PlayerManager in
		// place.
		Fixture.Restart();
		Fixture.Add<PlayerManager>();
	}

	// The engine logs a script's exception and goes on: none may have been logged.
	public void Dispose()
	{
		// The message lists every logged error, so a failure shows what was thrown.
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
	}

	// Two cars with the customisation handler and its ticks, the money label, the coin popup, the
	// horn manager with its use popup, the horn sounds and the horn count label.
	class Garage
	{
		/// <summary>
		/// References kept from BuildGarage. The array sizes match the handler's content: two cars
		/// and their jetpack slots, three tick groups (jetpack, horn, vinly), 20 covers and 14 horn
		/// sounds.
		/// </summary>
		public GameObject[] vehicles = new GameObject[2], jetpacks;
		public Transform[] jetpackSlots = new Transform[2];
		public Transform jetpackHolder;
		public CarCustomizationApplierInGame[] cars = new CarCustomizationApplierInGame[2];
		public GarageSelectedCustomizationTick[] ticks = new GarageSelectedCustomizationTick[3];
		public Material[] covers = new Material[20];
		public AudioSource customizeSound, hornPlayer;
		public AudioClip[] hornSounds = new AudioClip[14];
		public GetMoney money;
		public GameObject coinPopup, hornUsePopup;
		public TextMesh hornCount;
	}

	static GameObject[] Children(GameObject parent, string name, int count)
	{
		var children = new GameObject[count];
		for (int i = 0; i < count; i++)
			children[i] = Child(parent, name + i);
		return children;
	}

	static GameObject Popup()
	{
		// A popup is built inactive; a test sees it open through activeSelf.
		var popup = new GameObject("Popup");
		popup.SetActive(false);
		return popup;
	}

	// The index of the one active object of items, or -1 when none is.
	static int Shown(GameObject[] items)
	{
		int shown = -1;
		for (int i = 0; i < items.Length; i++)
			if (items[i].activeSelf)
			{
				// More than one active object fails the test, so Shown checks that exactly one
				// item is shown, or none.
				Assert.Equal(-1, shown);
				shown = i;
			}
		return shown;
	}

	static Garage BuildGarage()
	{
		var g = new Garage();
		Host.Build(() => {
			var garage = new GameObject("Garage");
			var handler = garage.AddComponent<CustomizationsHandler>();
			handler.jetpackHolder = g.jetpackHolder = new GameObject("JetpackHolder").transform;
			handler.jetpackHolderRenderer = g.jetpackHolder.gameObject.AddComponent<Renderer>();
			handler.jetpacks = g.jetpacks = Children(g.jetpackHolder.gameObject, "Jetpack", 6);
			for (int i = 0; i < 2; i++)
			{
				g.vehicles[i] = Child(garage, "Vehicle" + i);
				g.jetpackSlots[i] = Child(g.vehicles[i], "JetpackSlot").transform;
				g.cars[i] = g.vehicles[i].AddComponent<CarCustomizationApplierInGame>();
				g.cars[i].HornSlots = Array.ConvertAll(Children(g.vehicles[i], "HornSlot", 4), slot => slot.transform);
				g.cars[i].VinlyRenderer = Child(g.vehicles[i], "Cover").AddComponent<Renderer>();
			}
			handler.horns = new GameObject[14];
			for (int i = 0; i < 14; i++)
			{
				// Host.Prefab makes each horn a prefab, so a selected horn appears on the car as a
				// clone, such as "Horn8(Clone)".
				handler.horns[i] = Host.Prefab(new GameObject("Horn" + i));
				g.hornSounds[i] = new AudioClip();
			}
			for (int i = 0; i < 20; i++)
				g.covers[i] = new Material();
			for (int t = 0; t < 3; t++)
			{
				g.ticks[t] = Child(garage, "Ticks" + t).AddComponent<GarageSelectedCustomizationTick>();
				g.ticks[t].type = (GarageSelectedCustomizationTick.CustomizationType)t;
				// The tick counts 6, 14 and 20 match the jetpacks, horns and covers, in the order
				// of the CustomizationType values 0, 1 and 2.
				g.ticks[t].ticks = Children(g.ticks[t].gameObject, "Tick", new[] { 6, 14, 20 }[t]);
				// emptyTick is expected to be shown only when nothing of that kind is selected
				// (−1).
				g.ticks[t].emptyTick = Child(g.ticks[t].gameObject, "Empty");
			}
			handler.vehicles = g.vehicles;
			handler.jetpackSlots = g.jetpackSlots;
			handler.customizationApplierScripts = g.cars;
			handler.ticksHandler = g.ticks;
			handler.carCoverMaterials = g.covers;
			handler.customizeSound = g.customizeSound = garage.AddComponent<AudioSource>();

			g.money = new GameObject("Money").AddComponent<GetMoney>();
			g.money.gameObject.AddComponent<GUIText>();
			g.coinPopup = Popup();
			g.hornUsePopup = new GameObject("HornUsePopup");
			var hornManager = new GameObject("HornManager").AddComponent<HornManager>();
			hornManager.inAppPopUp = g.coinPopup;
			hornManager.hornUsageBuyPopUp = g.hornUsePopup;
			hornManager.moneyText = g.money;
			var sounds = new GameObject("HornSounds").AddComponent<HornSoundManager>();
			sounds.hornSounds = g.hornSounds;
			sounds.hornSoundsPlayer = g.hornPlayer = sounds.gameObject.AddComponent<AudioSource>();
			g.hornCount = new GameObject("HornCount").AddComponent<TextMesh>();
			g.hornCount.gameObject.AddComponent<HornCurrentAmountLabel>();
		});
		return g;
	}

	static void AssertTicks(Garage g, int jetpack, int horn, int vinly)
	{
		int[] selected = { jetpack, horn, vinly };
		for (int t = 0; t < 3; t++)
		{
			// Each group must show exactly the selected tick, or none for −1.
			Assert.Equal(selected[t], Shown(g.ticks[t].ticks));
			Assert.Equal(selected[t] == -1, g.ticks[t].emptyTick.activeSelf);
		}
	}

	[Fact]
	public void TheSavedChoicesAreAppliedToTheSelectedCarWhenTheGarageOpens()
	{
		// Driver 1 selects the second car, so the saved choices must land on vehicle 1 and its
		// slots.
		PlayerPrefs.SetInt("selectedJetpack", 2);
		PlayerPrefs.SetInt("selectedHorn", 8);
		PlayerPrefs.SetInt("selectedVinly", 3);
		GameManager.setSelectedDriver(1);

		Garage g = BuildGarage();

		Assert.Equal(1, Shown(g.vehicles));
		Assert.Equal(2, Shown(g.jetpacks));
		// The jetpack holder is moved under the selected car's jetpack slot.
		Assert.Same(g.jetpackSlots[1], g.jetpackHolder.parent);
		Transform horn = g.cars[1].HornSlots[0].GetChild(0);
		Assert.Equal("Horn8(Clone)", horn.name);
		Assert.Equal(5, horn.gameObject.layer);
		Assert.Equal(new Vector3(0f, 0f, -0.2f), horn.localPosition);
		Assert.Same(g.covers[3], g.cars[1].VinlyRenderer.material);
		Assert.Equal(new[] { 2, 8, 3 }, new[] { GameManager.getSelectedMissile(), GameManager.getSelectedHorn(), GameManager.getSelectedVinly() });
		AssertTicks(g, 2, 8, 3);
		// Applying the saved choices also plays the customise sound.
		Assert.True(g.customizeSound.isPlaying);
	}

	[Fact]
	public void AFirstGarageHasNoHornOrCoverAndACarKeepsOneHornAtATime()
	{
		Garage g = BuildGarage();
		Transform[] slots = g.cars[0].HornSlots;
		// A fresh garage saves jetpack 0 and no horn or vinly (−1), and the car's cover renderer
		// is off.
		Assert.Equal(new[] { 0, -1, -1 }, new[] { PlayerPrefs.GetInt("selectedJetpack"), PlayerPrefs.GetInt("selectedHorn"), PlayerPrefs.GetInt("selectedVinly") });
		Assert.False(g.cars[0].VinlyRenderer.enabled);
		AssertTicks(g, 0, -1, -1);

		CustomizationsHandler.SetHorn(5);
		CustomizationsHandler.SetVinly(4);
		// In this test horn 5 is placed in slot 1 at 1.4 times its size.
		Assert.Equal(Vector3.one * 1.4f, slots[1].GetChild(0).localScale);
		Assert.True(g.cars[0].VinlyRenderer.enabled);
		CustomizationsHandler.SetHorn(12);
		// Destroying a Unity object takes effect at the end of the frame, so a frame runs before
		// the slots are counted: only horn 12 remains, in slot 3.
		Host.Frame();
		Assert.Equal(new[] { 0, 0, 0, 1 }, Array.ConvertAll(slots, slot => slot.childCount));

		// −1 removes the horn and hides the cover, and the tick groups go back to their empty
		// ticks.
		CustomizationsHandler.SetHorn(-1);
		CustomizationsHandler.SetVinly(-1);
		Host.Frame();
		Assert.Equal(0, slots[3].childCount);
		Assert.False(g.cars[0].VinlyRenderer.enabled);
		Assert.Equal(-1, PlayerPrefs.GetInt("selectedHorn"));
		AssertTicks(g, 0, -1, -1);
	}

	/// <summary>
	/// A horn tile can share a popup passed in by BuildShop; without one it gets its own inactive
	/// popup.
	/// </summary>
	static Garaj_HornSelection HornTile(int index, GameObject popup = null)
	{
		Garaj_HornSelection tile = null;
		Host.Build(() => {
			tile = new GameObject("HornTile" + index).AddComponent<Garaj_HornSelection>();
			tile.itemIndex = index;
			tile.popupBuy = popup ?? Popup();
			tile.hornItem = Child(tile.gameObject, "Item");
			tile.priceLabel = tile.hornItem.AddComponent<TextMesh>();
			tile.lockLabel = Child(tile.gameObject, "Lock");
			tile.materialChanger = tile.hornItem.AddComponent<MaterialChangerLock>();
			tile.materialChanger.model = tile.hornItem.AddComponent<Renderer>();
			tile.materialChanger.lockedMaterial = new Material();
			tile.materialChanger.unlockedMaterial = new Material();
		});
		return tile;
	}

	static Garaj_VinlySelection VinlyTile(int index, GameObject popup = null)
	{
		Garaj_VinlySelection tile = null;
		Host.Build(() => {
			tile = new GameObject("VinlyTile" + index).AddComponent<Garaj_VinlySelection>();
			tile.itemIndex = index;
			tile.popupBuy = popup ?? Popup();
			tile.vinlyItem = Child(tile.gameObject, "Item");
			tile.priceLabel = tile.vinlyItem.AddComponent<TextMesh>();
			tile.lockLabel = Child(tile.gameObject, "Lock");
			tile.vinlyIconRenderer = tile.vinlyItem.AddComponent<SpriteRenderer>();
		});
		return tile;
	}

	// Its unlockMaterial object colours the jetpack through a MaterialChanger when it is switched on.
	static Garaj_JetpackSelection JetpackTile(int index, GameObject popup = null)
	{
		Garaj_JetpackSelection tile = null;
		Host.Build(() => {
			tile = new GameObject("JetpackTile" + index).AddComponent<Garaj_JetpackSelection>();
			tile.itemIndex = index;
			tile.popupBuy = popup ?? Popup();
			tile.jetpackItem = Child(tile.gameObject, "Item");
			tile.jetpackItem.AddComponent<Renderer>();
			tile.priceLabel = tile.jetpackItem.AddComponent<TextMesh>();
			tile.lockLabel = Child(tile.gameObject, "Lock");
			// The Colour object starts inactive, so an unlocked jetpack shows up as that object
			// being switched on.
			tile.unlockMaterial = Child(tile.gameObject, "Colour", false);
			var changer = tile.unlockMaterial.AddComponent<MaterialChanger>();
			changer.model = tile.jetpackItem;
			changer.coloredMaterial = new Material();
		});
		return tile;
	}

	[Fact]
	public void OwnedTilesSelectTheirItemAndAHornIsPreviewed()
	{
		// Horn 2, vinly 4 and jetpack 3 are unlocked before the tiles are built, so each tile
		// starts in its owned state.
		PlayerManager.setHornUnlock(2, true);
		PlayerManager.setVinlyUnlock(4, true);
		PlayerManager.setMissileOpen(3, true);
		Garage g = BuildGarage();
		Garaj_HornSelection horn = HornTile(2);
		Garaj_VinlySelection vinly = VinlyTile(4);
		Garaj_JetpackSelection jetpack = JetpackTile(3);
		Host.Frame();
		// An owned horn is scaled to 1.2 and gets its unlocked material, and an owned vinly icon
		// is fully opaque.
		Assert.Equal(Vector3.one * 1.2f, horn.hornItem.transform.localScale);
		Assert.Same(horn.materialChanger.unlockedMaterial, horn.materialChanger.model.material);
		Assert.Equal(1f, vinly.vinlyIconRenderer.color.a);
		Assert.True(jetpack.unlockMaterial.activeSelf);
		// Owned tiles destroy their lock labels.
		Assert.True(horn.lockLabel == null && vinly.lockLabel == null && jetpack.lockLabel == null);

		Host.Click(horn.gameObject);
		Host.Click(vinly.gameObject);
		Host.Click(jetpack.gameObject);

		// Clicks on owned tiles select without opening a popup: the jetpack, horn and vinly ticks
		// show 3, 2 and 4, and horn 2's sound is played as a preview.
		AssertTicks(g, 3, 2, 4);
		Assert.Equal(3, Shown(g.jetpacks));
		Assert.Same(g.covers[4], g.cars[0].VinlyRenderer.material);
		Assert.Same(g.hornSounds[2], g.hornPlayer.LastOneShot);
		Assert.False(horn.popupBuy.activeSelf || vinly.popupBuy.activeSelf || jetpack.popupBuy.activeSelf);
	}

	[Fact]
	public void LockedTilesOpenTheirBuyPopupForTheClickedItem()
	{
		Garage g = BuildGarage();
		Garaj_HornSelection horn = HornTile(4);
		Garaj_VinlySelection vinly = VinlyTile(3);
		Garaj_JetpackSelection jetpack = JetpackTile(1);
		Assert.Same(horn.materialChanger.lockedMaterial, horn.materialChanger.model.material);
		// A locked vinly icon is half transparent and a locked jetpack item is scaled to 1.4.
		Assert.Equal(0.5f, vinly.vinlyIconRenderer.color.a);
		Assert.Equal(Vector3.one * 1.4f, jetpack.jetpackItem.transform.localScale);

		Host.Click(horn.gameObject);
		Host.Click(vinly.gameObject);
		Host.Click(jetpack.gameObject);

		Assert.True(horn.popupBuy.activeSelf && vinly.popupBuy.activeSelf && jetpack.popupBuy.activeSelf);
		// The clicked indices are kept in the Clicked statics for the buy popups, with their
		// active flags left false.
		Assert.Equal(new[] { 4, 3, 1 }, new[] { ClickedHorn.clickedHorn, ClickedVinly.clickedVinly, ClickedMissile.clickedMissile });
		Assert.False(ClickedHorn.isClickedHornActive || ClickedVinly.isClickedVinlyActive || ClickedMissile.isClickedMissileActive);
		// A locked horn's sound is still played on click, while the selection stays at the
		// defaults.
		Assert.Same(g.hornSounds[4], g.hornPlayer.LastOneShot);
		AssertTicks(g, 0, -1, -1);
	}

	[Fact]
	public void TheSimpleJetpackTileTogglesTheBuyPopupOfALockedJetpack()
	{
		JetpackSelection tile = null;
		Host.Build(() => {
			tile = new GameObject("Jetpack4").AddComponent<JetpackSelection>();
			tile.itemIndex = 4;
			tile.popupBuy = Popup();
			tile.jetpackItem = Child(tile.gameObject, "Item");
			tile.lockLabel = Child(tile.gameObject, "Lock");
			tile.unlockMaterial = Child(tile.gameObject, "Colour", false);
		});

		// A first click opens the buy popup of the locked jetpack 4, and a second closes it; the
		// lock label stays.
		Host.Click(tile.gameObject);
		Assert.True(tile.popupBuy.activeSelf);
		Assert.Equal(4, ClickedMissile.clickedMissile);

		Host.Click(tile.gameObject);
		Assert.False(tile.popupBuy.activeSelf);
		Assert.True(tile.lockLabel != null);
	}

	[Fact]
	public void InAppItemsShowTheStorePriceAndCoinItemsTheirCost()
	{
		// Store prices are set before StoreScript runs its frame, so the in-app tiles can read
		// them.
		InAppBilling.Prices["h02"] = "$1.99";
		InAppBilling.Prices["decal05"] = "$2.99";
		Fixture.Add<StoreScript>();
		Host.Frame();
		MissileCost cost = null;
		Host.Build(() => {
			cost = new GameObject("JetpackCost").AddComponent<MissileCost>();
			cost.id = 5;
			cost.jetpackCostLabel = cost.gameObject.AddComponent<UILabel>();
		});
		Garaj_JetpackSelection jetpack = JetpackTile(2);
		Host.Frame();

		// Horn 9 and vinly 17 show the store's price strings, while coin items show their cost
		// with thousands separators.
		Assert.Equal("$1.99", HornTile(9).priceLabel.text);
		Assert.Equal("$2.99", VinlyTile(17).priceLabel.text);
		Assert.Equal("700,000", HornTile(4).priceLabel.text);
		Assert.Equal("50,000", VinlyTile(3).priceLabel.text);
		Assert.Equal("400,000", jetpack.priceLabel.text);
		// The MissileCost label for id 5 shows 2,000,000.
		Assert.Equal("2,000,000", cost.jetpackCostLabel.text);
	}

	[Fact]
	public void TappingAMissileFrameSelectsItAndMovesTheActiveFrame()
	{
		var frames = new MissileFrame[2];
		var active = new ActiveFrameController[2];
		JetPackAlignment alignment = null;
		Host.Build(() => {
			var row = new GameObject("Frames");
			for (int i = 0; i < 2; i++)
			{
				// A fifth of the screen's width and a tenth of its height, centred at x 0.25 or 0.75.
				frames[i] = Child(row, "Frame " + i).AddComponent<MissileFrame>();
				// Frame 1's centre is at x 0.75 and y 0.5 of the screen, which is where the
				// ClickGUI below lands.
				frames[i].transform.localPosition = new Vector3(0.25f + 0.5f * i, 0.5f, 0f);
				frames[i].transform.localScale = new Vector3(0.2f, 0.1f, 1f);
				frames[i].gameObject.AddComponent<GUITexture>();
				frames[i].missileId = i;
				frames[i].buttonClick = frames[i].gameObject.AddComponent<AudioSource>();
				// Only frame 0's active overlay starts on, and its plain texture is hidden.
				frames[i].triggerObject = Child(row, "FrameActive" + i, i == 0);
				active[i] = frames[i].triggerObject.AddComponent<ActiveFrameController>();
				active[i].id = i;
				active[i].normalFrame = frames[i].guiTexture;
				active[i].nosSound = frames[i].triggerObject.AddComponent<AudioSource>();
			}
			frames[0].guiTexture.enabled = false;
			alignment = new GameObject("JetPackAlignment").AddComponent<JetPackAlignment>();
			alignment.gameObject.AddComponent<Renderer>();
			alignment.jetpacks = Children(alignment.gameObject, "Jetpack", 2);
		});
		Host.Frame();

		Host.ClickGUI(new Vector2(0.75f * Host.ScreenWidth, 0.5f * Host.ScreenHeight));
		// Two frames run before the test checks the switch of the active frame and the jetpack
		// shown.
		Host.Frames(2);

		Assert.Equal(1, GameManager.getSelectedMissile());
		// Selecting missile 1 shows its active overlay with the nos sound and hides its plain
		// frame; frame 0 gets its plain frame back.
		Assert.True(active[1].gameObject.activeSelf && active[1].nosSound.isPlaying);
		Assert.True(frames[1].buttonClick.isPlaying);
		Assert.False(frames[1].guiTexture.enabled);
		Assert.False(active[0].gameObject.activeSelf);
		Assert.True(frames[0].guiTexture.enabled);
		Assert.Equal(1, Shown(alignment.jetpacks));
		Assert.True(alignment.renderer.enabled);
	}

	[Fact]
	public void LockedMissileShowsLocksAndAnActivatedJetpackOpensOnTheNextFrame()
	{
		LockedMissile missiles = null;
		var labels = new GameObject[3];
		var frames = new GameObject[3];
		Host.Build(() => {
			missiles = new GameObject("Missiles").AddComponent<LockedMissile>();
			missiles.missileContainer = Children(missiles.gameObject, "Missile", 3);
			missiles.materialChangers = Children(missiles.gameObject, "MaterialChanger", 3);
			missiles.jetPackEffects = Children(missiles.gameObject, "Effects", 3);
			for (int i = 0; i < 3; i++)
			{
				missiles.materialChangers[i].SetActive(false);
				labels[i] = Child(missiles.missileContainer[i], "Locked " + i);
				frames[i] = Child(missiles.missileContainer[i], "Frame " + i);
				Child(missiles.missileContainer[i], "FrameActive");
				frames[i].AddComponent<GUITexture>();
				Child(frames[i], "Button").AddComponent<MissileFrame>().missileId = i;
			}
		});
		Host.Frame();
		// Missile 0 starts open (lock label destroyed, frame and effects shown), and missile 1
		// starts locked.
		Assert.True(labels[0] == null && frames[0].activeSelf && missiles.jetPackEffects[0].activeSelf);
		Assert.True(labels[1].activeSelf && !frames[1].activeSelf && !missiles.jetPackEffects[1].activeSelf);

		// activateMissile saves missileLock1 as 1 and selects missile 1; its lock label is gone
		// after the frame, while missile 2 stays locked.
		missiles.activateMissile(1);
		Host.Frame();

		Assert.Equal(1, PlayerPrefs.GetInt("missileLock1"));
		Assert.True(labels[1] == null && frames[1].activeSelf && missiles.materialChangers[1].activeSelf);
		Assert.Equal(1, GameManager.getSelectedMissile());
		Assert.True(labels[2].activeSelf);
	}

	// A locked item's tile, its buy popup with the Yes button, and the one-shot buy object.
	class Shop
	{
		/// <summary>
		/// yesOff is the disabled Yes button, and lockKey is the PlayerPrefs key whose 1 marks the
		/// item as bought.
		/// </summary>
		public GameObject tile, popup, yes, yesOff, buy, lockLabel;
		public string lockKey;
	}

	static Shop BuildShop(Garage g, string kind, int index)
	{
		var s = new Shop();
		Host.Build(() => {
			s.popup = Popup();
			s.yes = Child(s.popup, "Yes");
			s.yesOff = Child(s.popup, "YesDisabled");
			s.buy = Child(s.popup, "Buy", false);
			// The Yes button switches on the inactive buy object, which is what does the purchase.
			s.yes.AddComponent<ButtonTriggerScript>().TriggerObject = s.buy;
			if (kind == "horn")
			{
				Garaj_HornSelection tile = HornTile(index, s.popup);
				var popup = s.popup.AddComponent<Popup_Horn>();
				popup.horns = Children(s.popup, "Icon", 14);
				popup.rewardAmountLabel = Child(s.popup, "Reward").AddComponent<UILabel>();
				var buy = s.buy.AddComponent<BuyHorn>();
				(buy.moneyPanel, buy.buyPopUp, buy.inappMoneyBuy, buy.buySound) = (g.money, s.popup, g.coinPopup, s.buy.AddComponent<AudioSource>());
				// The buy arrays have one slot per item of their kind, and only the bought item's
				// slot is filled.
				buy.materialChangers = new MaterialChangerLock[14];
				buy.materialChangers[index] = tile.materialChanger;
				buy.lockPricePanels = new GameObject[14];
				buy.lockPricePanels[index] = s.lockLabel = tile.lockLabel;
				(s.tile, s.lockKey) = (tile.gameObject, "hornLock" + index);
			}
			else if (kind == "vinyl")
			{
				Garaj_VinlySelection tile = VinlyTile(index, s.popup);
				s.popup.AddComponent<Popup_Vinly>().vinlyIcons = Children(s.popup, "Icon", 20);
				var buy = s.buy.AddComponent<BuyVinly>();
				(buy.moneyPanel, buy.buyPopUp, buy.inappMoneyBuy, buy.buySound) = (g.money, s.popup, g.coinPopup, s.buy.AddComponent<AudioSource>());
				buy.sliderIconRenderer = new SpriteRenderer[20];
				buy.sliderIconRenderer[index] = tile.vinlyIconRenderer;
				buy.lockPricePanels = new GameObject[20];
				buy.lockPricePanels[index] = s.lockLabel = tile.lockLabel;
				(s.tile, s.lockKey) = (tile.gameObject, "vinlyLock" + index);
			}
			else
			{
				Garaj_JetpackSelection tile = JetpackTile(index, s.popup);
				var popup = s.popup.AddComponent<MissilePopUp>();
				(popup.missiles, popup.yesButton, popup.yesButtonDeactivated) = (Children(s.popup, "Icon", 6), s.yes, s.yesOff);
				var buy = s.buy.AddComponent<BuyMissile>();
				(buy.moneyPanel, buy.buyPopUp, buy.inappMoneyBuy, buy.buySound) = (g.money, s.popup, g.coinPopup, s.buy.AddComponent<AudioSource>());
				buy.materialChangers = new GameObject[6];
				buy.materialChangers[index] = tile.unlockMaterial;
				buy.lockPricePanels = new GameObject[6];
				buy.lockPricePanels[index] = s.lockLabel = tile.lockLabel;
				(s.tile, s.lockKey) = (tile.gameObject, "missileLock" + index);
			}
		});
		return s;
	}

	// Clicks the tile, then the popup's Yes button; the money left, the lock key, the sound, the
	// popups closed and, at the frame's end, the lock label gone.
	static void Buy(Garage g, Shop shop, int moneyLeft)
	{
		Assert.True(Host.Click(shop.tile));
		Assert.True(Host.Click(shop.yes));

		Assert.Equal(moneyLeft, PlayerManager.GetMoney());
		// The money label is formatted with "0,000", so 300000 reads "300,000".
		Assert.Equal(moneyLeft.ToString("0,000"), g.money.guiText.text);
		Assert.Equal(1, PlayerPrefs.GetInt(shop.lockKey));
		Assert.True(shop.buy.GetComponent<AudioSource>().isPlaying);
		// After the purchase the popup and the buy object are off again, and the coin popup stayed
		// closed.
		Assert.False(shop.popup.activeSelf || shop.buy.activeSelf || g.coinPopup.activeSelf);
		Host.Frame();
		// The lock label is destroyed only at the end of the frame.
		Assert.True(shop.lockLabel == null);
	}

	[Fact]
	public void BuyingAHornWithCoinsUnlocksSelectsAndRewardsIt()
	{
		PlayerManager.SetMoney(1000000);
		Garage g = BuildGarage();
		Shop shop = BuildShop(g, "horn", 4);
		Popup_Horn popup = shop.popup.GetComponent<Popup_Horn>();

		// 1,000,000 − 700,000 (horn 4's price) leaves 300,000.
		Buy(g, shop, 300000);
		// The buy object switched on again without a new click charges nothing.
		shop.buy.SetActive(true);
		// The buy object switched on again without a new click charges nothing.
		Assert.Equal(300000, PlayerManager.GetMoney());

		Assert.Equal(4, Shown(popup.horns));
		Assert.Equal("+35", popup.rewardAmountLabel.text);
		Assert.Equal(4, GameManager.getSelectedHorn());
		Assert.Equal(1, g.cars[0].HornSlots[0].childCount);
		AssertTicks(g, 0, 4, -1);
		MaterialChangerLock changer = shop.tile.GetComponent<Garaj_HornSelection>().materialChanger;
		Assert.Same(changer.unlockedMaterial, changer.model.material);
		// The purchase adds a reward of 35 horn uses to the starting 15, giving 50, which the
		// count label shows.
		Assert.Equal(15 + 35, PlayerPrefs.GetInt("HornAmount"));
		Assert.Equal("50", g.hornCount.text);
	}

	[Fact]
	public void BuyingAVinylWithCoinsUnlocksItAndPutsItOnTheCar()
	{
		PlayerManager.SetMoney(100000);
		Garage g = BuildGarage();
		Shop shop = BuildShop(g, "vinyl", 3);

		// 100,000 − 50,000 (vinly 3's price) leaves 50,000.
		Buy(g, shop, 50000);

		Assert.Equal(3, Shown(shop.popup.GetComponent<Popup_Vinly>().vinlyIcons));
		Assert.Equal(3, GameManager.getSelectedVinly());
		Assert.Same(g.covers[3], g.cars[0].VinlyRenderer.material);
		AssertTicks(g, 0, -1, 3);
		// A bought vinly's icon goes from half transparent to plain white.
		Assert.Equal(Color.white, shop.tile.GetComponent<Garaj_VinlySelection>().vinlyIconRenderer.color);
	}

	[Fact]
	public void BuyingAJetpackWithCoinsUnlocksColoursAndSelectsIt()
	{
		PlayerManager.SetMoney(500000);
		Garage g = BuildGarage();
		Shop shop = BuildShop(g, "jetpack", 1);

		// 500,000 − 350,000 leaves 150,000, which is jetpack 1's price.
		Buy(g, shop, 350000);

		Assert.Equal(1, Shown(shop.popup.GetComponent<MissilePopUp>().missiles));
		Assert.Equal(1, GameManager.getSelectedMissile());
		Assert.Equal(1, Shown(g.jetpacks));
		AssertTicks(g, 1, -1, -1);
		Garaj_JetpackSelection tile = shop.tile.GetComponent<Garaj_JetpackSelection>();
		// The bought jetpack takes its coloured material through the MaterialChanger.
		Assert.Same(tile.unlockMaterial.GetComponent<MaterialChanger>().coloredMaterial, tile.jetpackItem.renderer.material);
	}

	[Theory]
	[InlineData("horn", 4)]
	[InlineData("vinyl", 3)]
	[InlineData("jetpack", 1)]
	public void NotEnoughMoneyOpensTheCoinPopupAndKeepsTheItemLocked(string kind, int index)
	{
		// 1,000 coins is less than the price of any item in these rows.
		PlayerManager.SetMoney(1000);
		Garage g = BuildGarage();
		Shop shop = BuildShop(g, kind, index);
		Host.Click(shop.tile);

		// Only the jetpack popup switches its Yes button off; the buy object checks the money itself.
		Assert.Equal(kind != "jetpack", shop.yes.activeSelf);
		// The test switches the buy object on directly, so every kind goes through the buy
		// object's own money check.
		shop.buy.SetActive(true);
		Host.Frame();

		Assert.True(g.coinPopup.activeSelf);
		Assert.False(shop.popup.activeSelf || shop.buy.activeSelf);
		Assert.Equal(1000, PlayerManager.GetMoney());
		// The lock key stays 0 and the lock label survives, so the item remains locked and nothing
		// is selected.
		Assert.Equal(0, PlayerPrefs.GetInt(shop.lockKey));
		Assert.True(shop.lockLabel != null);
		AssertTicks(g, 0, -1, -1);
	}

	static BuyHornUsageButtonScript HornUsesButton(Garage g)
	{
		BuyHornUsageButtonScript button = null;
		Host.Build(() => {
			button = Child(g.hornUsePopup, "Buy50Horns").AddComponent<BuyHornUsageButtonScript>();
			// Index 3 gives a bundle of +50 uses for 150,000 coins, as the labels below show.
			button.index = 3;
			button.costLabel = Child(button.gameObject, "Cost").AddComponent<TextMesh>();
			button.amountLabel = Child(button.gameObject, "Amount").AddComponent<TextMesh>();
			button.sRenderer = button.gameObject.AddComponent<SpriteRenderer>();
		});
		// One frame fills in the cost and amount labels before the test reads them.
		Host.Frame();
		return button;
	}

	[Fact]
	public void BuyingHornUsesChargesCoinsAndAddsToTheSavedCount()
	{
		PlayerManager.SetMoney(200000);
		Garage g = BuildGarage();
		BuyHornUsageButtonScript button = HornUsesButton(g);
		Assert.Equal("150,000", button.costLabel.text);
		Assert.Equal("+50", button.amountLabel.text);
		Assert.Equal("15", g.hornCount.text);

		Assert.True(Host.Click(button.gameObject));

		// 200,000 − 150,000 leaves 50,000, and the 15 starting uses plus 50 make 65.
		Assert.Equal(50000, PlayerManager.GetMoney());
		Assert.Equal("50,000", g.money.guiText.text);
		Assert.Equal(65, PlayerPrefs.GetInt("HornAmount"));
		Assert.Equal("65", g.hornCount.text);
	}

	[Fact]
	public void NotEnoughMoneyForHornUsesOpensTheCoinPopup()
	{
		PlayerManager.SetMoney(100000);
		Garage g = BuildGarage();

		// 100,000 coins is below the 150,000 cost, so the coin popup opens in place of the
		// horn-use popup.
		Host.Click(HornUsesButton(g).gameObject);

		Assert.True(g.coinPopup.activeSelf);
		Assert.False(g.hornUsePopup.activeSelf);
		Assert.Equal(100000, PlayerManager.GetMoney());
		// HornAmount is never written, and the label still shows the starting 15.
		Assert.False(PlayerPrefs.HasKey("HornAmount"));
		Assert.Equal("15", g.hornCount.text);
	}
}
