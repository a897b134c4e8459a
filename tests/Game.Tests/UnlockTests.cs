/*
 * Tests the unlock flow for drivers and tracks bought with coins, and for the Christmas driver.
 * Inside Host.Build, Build and BuildAbi put together the card, its popup and buttons and a money
 * label, wiring public fields as the editor would. A test then sets the balance, clicks through
 * Host, runs frames, and reads PlayerPrefs, the balance and what was destroyed or shown. A
 * purchase charges at once, but it writes its lock key and opens the card only on the next frame.
 */
using UnityEngine;
using Xunit;
using static Fixture;

// Jobs 12, 13 and 15: unlocking a driver or a track with coins, and the Christmas driver (driver 4).
public class UnlockTests : System.IDisposable
{
	public UnlockTests()
	{
		Fixture.Restart();
		// Added after the restart so each test starts with a PlayerManager; the restart test adds
		// it again after its own restart.
		Fixture.Add<PlayerManager>();
	}

	// The engine logs a script's exception and goes on: none may have been logged.
	public void Dispose()
	{
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
	}

	// A locked-item card, its lock panel, the buy popup's Yes buttons and the one-shot buy object.
	class Card
	{
		public GameObject locked, unlocked, lockLabel, lockPanel, yes, yesOff, buy;
		public LogoAnimation logo;
		public Renderer car;
		public Material open;
		public AudioSource buySound;
		public GetMoney money;
	}

	// Sets a script's public fields by name, as the editor does from the scene file.
	static void Wire(Component script, params object[] namesAndValues)
	{
		// Reads the array as name, value pairs: an odd count would run past its end, and a name
		// with no public field makes GetField return null and the call throw.
		for (int i = 0; i < namesAndValues.Length; i += 2)
			script.GetType().GetField((string)namesAndValues[i]).SetValue(script, namesAndValues[i + 1]);
	}

	static GetMoney MoneyLabel()
	{
		var go = new GameObject("Money");
		go.AddComponent<GUIText>();
		return go.AddComponent<GetMoney>();
	}

	// The card's lock script and buy script (inactive until its Yes button is pressed), wired alike.
	static Card Build(System.Type cardType, System.Type buyType, string logoField, string cardField)
	{
		var c = new Card();
		Host.Build(() => {
			var card = new GameObject(cardType.Name);
			c.locked = Child(card, "Locked");
			c.unlocked = Child(card, "Unlocked");
			c.lockLabel = Child(card, "LockLabel");
			c.logo = Child(card, "Logo").AddComponent<LogoAnimation>();
			c.logo.enabled = false;
			c.lockPanel = Child(card, "LockPanel");
			var popup = new GameObject("BuyPopup");
			c.yes = Child(popup, "Yes");
			c.yesOff = Child(popup, "YesDisabled");
			c.buy = Child(popup, "Buy");
			c.buy.SetActive(false);
			c.yes.AddComponent<ButtonTriggerScript>().TriggerObject = c.buy;
			c.buySound = c.buy.AddComponent<AudioSource>();
			c.money = MoneyLabel();
			Component script = card.AddComponent(cardType);
			Wire(script, "lockLabel", c.lockLabel, logoField, c.logo, "yesButton", c.yes, "yesButtonDeactivated", c.yesOff);
			Component buy = c.buy.AddComponent(buyType);
			Wire(buy, cardField, script, "lockPanel", c.lockPanel, "moneyPanel", c.money, "buySound", c.buySound);
			// Track cards use the guiBG fields and hand the popup to the buy script, then return
			// before the car, renderer and material wiring, which only drivers get.
			if (cardType.Name.StartsWith("LockedTrack"))
			{
				Wire(script, "guiBGLocked", c.locked, "guiBGUnlocked", c.unlocked);
				Wire(buy, "buyPopup", popup);
				return;
			}
			c.car = Child(card, "Car").AddComponent<Renderer>();
			c.open = new Material();
			Wire(script, "driverLocked", c.locked, "driverUnlocked", c.unlocked, "car", c.car.gameObject,
				"carRenderer", c.car, "lockedMaterial", new Material(), "openMaterial", c.open);
			// LockedDriver3 gets no plakaRenderer or unlockedPlakaMaterial; the other two driver
			// cards do.
			if (cardType != typeof(LockedDriver3))
				Wire(script, "plakaRenderer", Child(card, "Plaka").AddComponent<Renderer>(), "unlockedPlakaMaterial", new Material());
			Wire(buy, "driverBuy", Child(card, "BuyButton"));
		});
		return c;
	}

	static Card DriverCard(int driver)
	{
		System.Type[] cards = { typeof(LockedDriver1), typeof(LockedDriver2), typeof(LockedDriver3) };
		System.Type[] buys = { typeof(BuyDayi), typeof(BuyKral), typeof(BuyNebo) };
		string[] names = { "dayi", "kral", "nebo" };
		// Driver 1 to 3 picks its types and names by index driver - 1, so driver 2 wires the
		// kralLogo field and the kral card field; any other number throws out of range.
		return Build(cards[driver - 1], buys[driver - 1], names[driver - 1] + "Logo", names[driver - 1]);
	}

	static Card TrackCard(int track)
	{
		// Any number other than 1 builds track 2.
		return track == 1
			? Build(typeof(LockedTrack1), typeof(BuyTrack1), "onTheTabela", "track")
			: Build(typeof(LockedTrack2), typeof(BuyTrack2), "onTheTabela", "track");
	}

	static void AssertBoughtAndShownOpen(Card card, string lockKey)
	{
		// The balance goes from 500000 to 100000: every driver and track bought here costs 400000,
		// charged before any frame runs.
		Assert.Equal(100000, PlayerManager.GetMoney());
		Assert.Equal("100,000", card.money.guiText.text);
		Assert.True(card.buySound.isPlaying);
		Assert.False(card.buy.activeSelf);
		Assert.False(PlayerPrefs.HasKey(lockKey));

		// The lock key is saved and the card opened only after this frame; Unity's null equality
		// reports the destroyed lock objects as null.
		Host.Frame();

		Assert.Equal(1, PlayerPrefs.GetInt(lockKey));
		Assert.True(card.unlocked.activeSelf);
		Assert.True(card.locked == null && card.lockLabel == null && card.lockPanel == null);
		Assert.True(card.logo.enabled);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	public void BuyingADriverChargesItsCostAndSavesItOpenOnTheNextFrame(int driver)
	{
		PlayerManager.SetMoney(500000);
		Card card = DriverCard(driver);
		Assert.True(card.yes.activeSelf);
		Assert.False(card.yesOff.activeSelf);

		Assert.True(Host.Click(card.yes));

		AssertBoughtAndShownOpen(card, "driver" + driver + "Lock");
		// Drivers also swap the car to the open material, compared by reference.
		Assert.Same(card.open, card.car.material);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	public void BuyingATrackChargesItsCostAndSavesItOpenOnTheNextFrame(int track)
	{
		PlayerManager.SetMoney(500000);
		Card card = TrackCard(track);

		Assert.True(Host.Click(card.yes));

		AssertBoughtAndShownOpen(card, "track" + track + "Lock");
		// A bought track destroys its Yes button as well.
		Assert.True(card.yes == null);
	}

	[Fact]
	public void ABoughtDriverStartsOpenAfterARestart()
	{
		PlayerManager.SetMoney(500000);
		Host.Click(DriverCard(1).yes);
		Host.Frame();

		// Reopens with the saved prefs file, so the balance and the driver1Lock key carry over
		// into the fresh scene.
		Fixture.Restart(Host.PrefsPath);
		Fixture.Add<PlayerManager>();
		Card card = DriverCard(1);
		Transform logo = card.logo.transform;
		Host.Frame();

		Assert.Equal(100000, PlayerManager.GetMoney());
		Assert.True(card.unlocked.activeSelf && card.locked == null && card.lockLabel == null);
		// A card that is already open on start moves and scales its logo and destroys the
		// LogoAnimation, which then reads as null.
		Assert.Equal(new Vector3(0.55f, 0.55f, 1f), logo.localScale);
		Assert.Equal(5.3f, logo.localPosition.y);
		Assert.True(card.logo == null);
	}

	[Theory]
	[InlineData(false, 400000, false)]
	[InlineData(false, 400001, true)]
	[InlineData(true, 400000, false)]
	[InlineData(true, 400001, true)]
	public void TheYesButtonNeedsMoreMoneyThanTheCost(bool track, int money, bool enabled)
	{
		PlayerManager.SetMoney(money);
		Card card = track ? TrackCard(1) : DriverCard(3);

		// The Yes button is on only above the cost: 400000 leaves it off and 400001 turns it on,
		// for driver 3 and track 1 alike.
		Assert.Equal(enabled, card.yes.activeSelf);
		Assert.Equal(!enabled, card.yesOff.activeSelf);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TooLittleMoneyLeavesItLocked(bool track)
	{
		PlayerManager.SetMoney(399999);
		Card card = track ? TrackCard(2) : DriverCard(2);
		// Click reports false with 399999, below the 400000 cost.
		Assert.False(Host.Click(card.yes));

		// Even if its buy object is switched on, it checks the money itself.
		card.buy.SetActive(true);
		Host.Frame();

		Assert.Equal(399999, PlayerManager.GetMoney());
		Assert.False(card.buy.activeSelf);
		// The key was never written, so GetInt gives its default of 0.
		Assert.Equal(0, PlayerPrefs.GetInt(track ? "track2Lock" : "driver2Lock"));
		Assert.True(card.locked.activeSelf && card.lockLabel != null && card.lockPanel != null);
	}

	[Fact]
	public void DriverZeroIsShownOpenAndBuyGencChargesWithoutABalanceCheck()
	{
		PlayerManager.SetMoney(10000);
		GameObject unlocked = null, logo = null;
		Renderer car = null;
		Material open = new Material();
		GetMoney money = null;
		Host.Build(() => {
			var card = new GameObject("Genc");
			var script = card.AddComponent<LockedDriver0>();
			script.driverUnlocked = unlocked = Child(card, "Unlocked");
			unlocked.SetActive(false);
			script.carRenderer = car = Child(card, "Car").AddComponent<Renderer>();
			script.plakaRenderer = Child(card, "Plaka").AddComponent<Renderer>();
			script.openMaterial = open;
			logo = Child(card, "Logo");
			logo.AddComponent<SelfShake>();
			script.genclogo = logo.AddComponent<LogoAnimation>();
			var buy = new GameObject("BuyGenc").AddComponent<BuyGenc>();
			buy.genc = script;
			buy.moneyPanel = money = MoneyLabel();
		});
		// One frame opens driver 0 and charges 25000 against a 10000 balance, leaving -15000,
		// which is shown without the thousands separator used elsewhere.
		Host.Frame();

		Assert.True(unlocked.activeSelf);
		Assert.Equal(-15000, PlayerManager.GetMoney());
		Assert.Equal("-15000", money.guiText.text);
		Assert.Same(open, car.material);
		Assert.Equal(5.3f, logo.transform.localPosition.y);
		// Both the shake and the animation are destroyed, and the logo is set at 5.3, as for a
		// driver card opened after a restart.
		Assert.Null(logo.GetComponent<SelfShake>());
		Assert.Null(logo.GetComponent<LogoAnimation>());
	}

	// The Christmas driver's card, its buy popup, the BuyAbi manager, the store and the buy buttons.
	class Abi
	{
		public BuyAbi buyAbi;
		public LockedDriver4 card;
		public GameObject popup;
		public BuyAbiPopUp info;
		public GetMoney money;
		/// <summary>
		/// Made per instance so AssertAbiOpen can check by reference that the car took this
		/// material.
		/// </summary>
		public Material open = new Material();
	}

	static Abi BuildAbi()
	{
		var abi = new Abi();
		Host.Build(() => {
			var card = new GameObject("Abi");
			abi.card = card.AddComponent<LockedDriver4>();
			abi.card.driverLocked = Child(card, "Locked");
			abi.card.driverUnlocked = Child(card, "Unlocked");
			abi.card.carRenderer = Child(card, "Car").AddComponent<Renderer>();
			abi.card.openMaterial = abi.open;
			abi.popup = new GameObject("BuyAbiPopup");
			abi.info = abi.popup.AddComponent<BuyAbiPopUp>();
			abi.info.tweetLabel = Child(abi.popup, "TweetLabel").AddComponent<UILabel>();
			abi.info.tweetButtonRenderer = abi.info.tweetLabel.gameObject.AddComponent<SpriteRenderer>();
			abi.info.tweetInfoLabel = Child(abi.popup, "Info").AddComponent<UILabel>();
			// Creates one BuyAbiButton per BuyMethods value, named after that value, which is how
			// ClickBuy finds a button.
			foreach (BuyAbi.BuyMethods method in System.Enum.GetValues(typeof(BuyAbi.BuyMethods)))
				Child(abi.popup, method.ToString()).AddComponent<BuyAbiButton>().buyMethod = method;
			abi.buyAbi = new GameObject("BuyAbi").AddComponent<BuyAbi>();
			abi.buyAbi.buyAbiPopup = abi.popup;
			abi.buyAbi.abi = abi.card;
			abi.buyAbi.moneyPanel = abi.money = MoneyLabel();
			abi.buyAbi.buySound = abi.buyAbi.gameObject.AddComponent<AudioSource>();
			new GameObject("Store").AddComponent<StoreScript>();
		});
		Host.Frame();
		return abi;
	}

	static void ClickBuy(Abi abi, BuyAbi.BuyMethods method)
	{
		Assert.True(Host.Click(abi.popup.transform.Find(method.ToString()).gameObject));
	}

	static void AssertAbiOpen(Abi abi)
	{
		// The driver4 state is set and the popup closed at once; the card's unlocked view and open
		// material follow after one frame.
		Assert.True(PlayerManager.isDriver4Open());
		Assert.False(abi.popup.activeSelf);
		Host.Frame();
		Assert.True(abi.card.driverUnlocked.activeSelf && abi.card.driverLocked == null);
		Assert.Same(abi.open, abi.card.carRenderer.material);
	}

	[Fact]
	public void TheChristmasDriverBoughtWithCoinsOpensForTheDriverThreeCost()
	{
		PlayerManager.SetMoney(500000);
		Abi abi = BuildAbi();

		// BuyCoinClick has no caller in the project: it is called here as a coin button would.
		abi.buyAbi.BuyCoinClick();

		// Coins pay 400000 out of 500000, the same cost as driver 3.
		Assert.Equal(100000, PlayerManager.GetMoney());
		Assert.Equal("100,000", abi.money.guiText.text);
		AssertAbiOpen(abi);
	}

	[Fact]
	public void APaidInAppPurchaseOpensTheChristmasDriver()
	{
		PlayerManager.SetMoney(500000);
		Abi abi = BuildAbi();
		InAppBilling.AnswerPaid(true);

		ClickBuy(abi, BuyAbi.BuyMethods.BuyNow);

		Assert.True(StoreScript.boughtIA);
		// A paid in-app purchase spends no coins, so the balance stays at 500000.
		Assert.Equal(500000, PlayerManager.GetMoney());
		AssertAbiOpen(abi);
	}

	// BuyNow is answered unpaid by the store; BuyCoin does nothing in BuyAbiWith; Tweet needs the
	// tweet offer to be on.
	[Theory]
	[InlineData(BuyAbi.BuyMethods.BuyNow)]
	[InlineData(BuyAbi.BuyMethods.BuyCoin)]
	[InlineData(BuyAbi.BuyMethods.Tweet)]
	public void ButtonsThatGetNoPaymentLeaveTheChristmasDriverLocked(BuyAbi.BuyMethods method)
	{
		PlayerManager.SetMoney(500000);
		Abi abi = BuildAbi();

		ClickBuy(abi, method);
		Host.Frame();

		// Each of these methods still logs its name when clicked.
		Assert.Contains("Buying Noel Abi With: " + method, Host.Logs);
		Assert.Equal(500000, PlayerManager.GetMoney());
		Assert.False(PlayerManager.isDriver4Open());
		Assert.True(abi.popup.activeSelf && abi.card.driverLocked.activeSelf);
		Assert.False(StoreScript.boughtIA);
	}

	[Fact]
	public void WhileTheTweetOfferIsOnATweetOpensTheChristmasDriver()
	{
		Abi abi = BuildAbi();
		// Turns the tweet offer on before the taps; without it, the Tweet button leaves the driver
		// locked.
		abi.buyAbi.ActivateTweetBuy(30);

		// The first tap signs in, the second tweets.
		ClickBuy(abi, BuyAbi.BuyMethods.Tweet);
		ClickBuy(abi, BuyAbi.BuyMethods.Tweet);

		AssertAbiOpen(abi);
	}

	// The Twitter plug-in reports every finished request; only a tweet made for the driver may open it.
	[Fact]
	public void ATweetForCoinsDoesNotOpenTheChristmasDriver()
	{
		Abi abi = BuildAbi();

		Singleton<FacebookTwitterManager>.Instance.TweetForMoney();
		Singleton<FacebookTwitterManager>.Instance.TweetForMoney();

		// Two tweets for coins change only the balance; the driver stays locked and its popup
		// stays open.
		Assert.Equal(75000 + 1000, PlayerManager.GetMoney());
		Assert.False(PlayerManager.isDriver4Open());
		Assert.True(abi.popup.activeSelf);
	}

	[Fact]
	public void TooFewCoinsLeaveTheChristmasDriverLocked()
	{
		PlayerManager.SetMoney(399999);
		Abi abi = BuildAbi();

		// One coin short of 400000: nothing is charged and the popup stays open.
		abi.buyAbi.BuyCoinClick();

		Assert.Equal(399999, PlayerManager.GetMoney());
		Assert.False(PlayerManager.isDriver4Open());
		Assert.True(abi.popup.activeSelf);
	}

	[Theory]
	[InlineData(false, SystemLanguage.English, "WAIT FOR THE LUCKY DAY", 0.22f)]
	[InlineData(true, SystemLanguage.Turkish, "- O GÜN, BU GÜN !", 1f)]
	public void ThePopupFadesTheTweetOfferWhileItIsOff(bool tweetOffer, SystemLanguage language, string info, float alpha)
	{
		// Set before the build so the popup's info label is written in that language.
		GameManager.SetSelectedSystemLanguage(language);
		Abi abi = BuildAbi();
		if (tweetOffer)
			abi.buyAbi.ActivateTweetBuy(30);

		// Switching the popup off and on makes it redraw its info text and fade, which are read
		// right after, with no frame in between.
		abi.popup.SetActive(false);
		abi.popup.SetActive(true);

		Assert.Equal(info, abi.info.tweetInfoLabel.text);
		// With the offer off, the tweet label and its button renderer fade to 0.22 alpha; with it
		// on, they stay at 1.
		Assert.Equal(alpha, abi.info.tweetLabel.alpha);
		Assert.Equal(alpha, abi.info.tweetButtonRenderer.color.a);
	}
}
