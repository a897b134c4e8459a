/*
 * Builds the menu, garage and Christmas driver scenes with Host.Build and drives them by clicks,
 * activations and frames. The store's answer comes from InAppBilling.AnswerPaid, ad readiness from
 * Advertisement, and tweets from TwitterManager. Each test then checks money, PlayerPrefs keys,
 * labels, logs and opened URLs. BuildMenu and BuildItem fill the instance fields that later steps
 * click and test, so a test must call them before using those fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static Fixture;

// Jobs 13, 19, 20, 22, 48, 51, 53 and 54: the Christmas driver's tweet offer, in-app horns and
// decals, horn uses by video, share and tweet, the coin shop, rewarded video, sharing, and pages.
public class ShopTests : IDisposable
{
	/// <summary>
	/// Every test starts from a fresh game with a PlayerManager; the assertions take its starting
	/// money as 75000.
	/// </summary>
	public ShopTests()
	{
		Fixture.Restart();
		Fixture.Add<PlayerManager>();
	}

	// The engine logs a script's exception and goes on: none may have been logged.
	public void Dispose()
	{
		// Joins every logged error into the failure message, so a failed test shows what the
		// engine swallowed.
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
	}

	// The menu: the store with two coin packs (shop ids 2 and 3), video ads, the social manager, the
	// money label (tagged as the menu's), the coin shop's share, tweet, pack 3 and video buttons by
	// id, the horn manager with its closed horn use popup (share, tweet and video buttons by index)
	// and the horn sounds.
	FacebookTwitterManager social;
	GetMoney moneyLabel;
	GameObject hornPopup;
	/// <summary>
	/// Indexed by button id or horn-use index rather than packed: the menu fills only 0, 1, 3 and
	/// 11, and the horn popup only 0, 1 and 11.
	/// </summary>
	readonly GameObject[] shop = new GameObject[12], hornUses = new GameObject[12];

	void BuildMenu()
	{
		// Set before the build so the store has a price for pack id 3; its label shows "$2.99"
		// only after the first frame.
		InAppBilling.Prices["inapp.coins2"] = "$2.99";
		Host.Build(() => {
			var store = new GameObject("Store").AddComponent<StoreScript>();
			(store.coinPackIds, store.coinPackAmounts) = (new[] { "inapp.coins1", "inapp.coins2" }, new[] { 50000, 150000 });
			new GameObject("Ads").AddComponent<GameAdsHandler>();
			social = new GameObject("Social").AddComponent<FacebookTwitterManager>();
			(social.shareLink, social.tweetText, social.moneyReward) = ("https://example.org/minibus", "Racing my minibus!", 2500);
			(moneyLabel = new GameObject("Money").AddComponent<GetMoney>()).gameObject.AddComponent<GUIText>().tag = "GetMoney";
			foreach (int id in new[] { 0, 1, 3, 11 })
			{
				var button = (shop[id] = new GameObject(id == 3 ? "CoinPack2" : "Shop" + id)).AddComponent<BuyButtonScript>();
				(button.id, button.inAppIdAffix) = (id, id == 3 ? "inapp.coins2" : null);
				button.cost = Child(button.gameObject, "Cost").AddComponent<TextMesh>();
				button.sRenderer = button.gameObject.AddComponent<SpriteRenderer>();
				// Pack 3 alone starts without an active collider; the coin pack test shows it
				// stays unclickable for 25 frames and becomes clickable by frame 27.
				button.gameObject.AddComponent<BoxCollider>().enabled = id != 3;
			}
			var horns = new GameObject("HornManager").AddComponent<HornManager>();
			(horns.inAppPopUp, horns.moneyText) = (Child(null, "CoinPopup", false), moneyLabel);
			horns.hornUsageBuyPopUp = hornPopup = Child(null, "HornUsePopup", false);
			foreach (int index in new[] { 0, 1, 11 })
			{
				var button = (hornUses[index] = Child(hornPopup, "HornUse" + index)).AddComponent<BuyHornUsageButtonScript>();
				(button.index, button.costLabel) = (index, Child(button.gameObject, "Cost").AddComponent<TextMesh>());
				button.sRenderer = button.gameObject.AddComponent<SpriteRenderer>();
			}
			var popup = hornPopup.AddComponent<HornBuyPopupScript>();
			(popup.watchVideoButton, popup.grid) = (hornUses[11], hornPopup.AddComponent<UIGrid>());
			var sounds = new GameObject("HornSounds").AddComponent<HornSoundManager>();
			// Fourteen horn sounds, the same count the garage's horns and BuyHorn's material
			// changers use.
			sounds.hornSounds = Array.ConvertAll(new int[14], i => new AudioClip());
			sounds.hornSoundsPlayer = sounds.gameObject.AddComponent<AudioSource>();
		});
	}

	// The Christmas driver's card and BuyAbi; its buy popup (closed) with the tweet button.
	static BuyAbi BuildAbi(out GameObject popup)
	{
		BuyAbi abi = null;
		// Lambdas cannot capture an out parameter, so the popup goes through local p and is handed
		// out after the build.
		GameObject p = null;
		Host.Build(() => {
			abi = new GameObject("BuyAbi").AddComponent<BuyAbi>();
			abi.abi = new GameObject("Abi").AddComponent<LockedDriver4>();
			abi.abi.carRenderer = abi.abi.gameObject.AddComponent<Renderer>();
			(abi.abi.driverLocked, abi.abi.driverUnlocked) = (Child(abi.abi.gameObject, "Locked"), Child(abi.abi.gameObject, "Unlocked"));
			(abi.buySound, abi.buyAbiPopup) = (abi.gameObject.AddComponent<AudioSource>(), p = Child(null, "BuyAbiPopup", false));
			var info = p.AddComponent<BuyAbiPopUp>();
			(info.tweetLabel, info.tweetInfoLabel) = (Child(p, "Tweet").AddComponent<UILabel>(), Child(p, "Info").AddComponent<UILabel>());
			info.tweetButtonRenderer = info.tweetLabel.gameObject.AddComponent<SpriteRenderer>();
			info.tweetLabel.gameObject.AddComponent<BuyAbiButton>().buyMethod = BuyAbi.BuyMethods.Tweet;
		});
		popup = p;
		return abi;
	}

	[Theory]
	[InlineData(30, "- IT'S YOUR LUCKY DAY", true)]
	[InlineData(-1, "WAIT FOR THE LUCKY DAY", false)]
	public void TheTweetOfferForTheChristmasDriverOutlivesARestartUntilItExpires(int minutes, string info, bool opens)
	{
		// The offer is set in one build, the game restarts from the prefs file and the card is
		// built again, so only saved state can keep it alive. With 30 minutes it is still open;
		// with -1 it has run out.
		BuildAbi(out _).ActivateTweetBuy(minutes);
		Fixture.Restart(Host.PrefsPath);
		Fixture.Add<PlayerManager>();
		BuildAbi(out GameObject popup);

		popup.SetActive(true);
		Assert.Equal(info, popup.GetComponent<BuyAbiPopUp>().tweetInfoLabel.text);
		// The first tap signs in through the login dialog, the second tweets.
		for (int tap = 0; tap < 2; tap++)
			Assert.True(Host.Click(popup.transform.Find("Tweet").gameObject));

		// With a live offer the second tap signs in, opens driver 4 and closes the popup; an
		// expired one does none of these.
		Assert.Equal(opens, TwitterAndroid.isLoggedIn());
		Assert.Equal(opens, PlayerManager.isDriver4Open());
		Assert.Equal(!opens, popup.activeSelf);
	}

	// The garage's customisation handler with one car; a locked horn or decal's tile, its lock label
	// and a test of its open look; its buy popup (closed) whose Yes button switches on the buy object.
	GameObject tile, yes, lockLabel;
	/// <summary>
	/// Set by BuildItem: for a horn, the model wears the unlocked material; for a decal, the icon
	/// is white.
	/// </summary>
	Func<bool> shownOpen;

	void BuildItem(bool horn, int index)
	{
		Host.Build(() => {
			var garage = new GameObject("Garage").AddComponent<CustomizationsHandler>();
			GameObject car = Child(garage.gameObject, "Car"), holder = Child(car, "JetpackHolder");
			(garage.vehicles, garage.jetpackSlots, garage.jetpacks) = (new[] { car }, new[] { car.transform }, new[] { Child(car, "Jetpack") });
			(garage.jetpackHolder, garage.jetpackHolderRenderer) = (holder.transform, holder.AddComponent<Renderer>());
			garage.horns = Array.ConvertAll(new int[14], i => Host.Prefab(new GameObject("Horn")));
			garage.carCoverMaterials = Array.ConvertAll(new int[20], i => new Material());
			var applier = car.AddComponent<CarCustomizationApplierInGame>();
			(applier.HornSlots, applier.VinlyRenderer) = (Array.ConvertAll(new int[4], i => Child(car, "Slot").transform), car.AddComponent<Renderer>());
			(garage.customizationApplierScripts, garage.customizeSound) = (new[] { applier }, garage.gameObject.AddComponent<AudioSource>());
			// One tick handler for each customization type, 0 to 2 cast to the enum.
			garage.ticksHandler = Array.ConvertAll(new[] { 0, 1, 2 }, t => {
				var ticks = Child(garage.gameObject, "Ticks").AddComponent<GarageSelectedCustomizationTick>();
				ticks.type = (GarageSelectedCustomizationTick.CustomizationType)t;
				ticks.ticks = Array.ConvertAll(new int[20], i => Child(ticks.gameObject, "Tick"));
				ticks.emptyTick = Child(ticks.gameObject, "Empty");
				return ticks;
			});
			GameObject popup = Child(null, "BuyPopup", false), buy = Child(popup, "Buy", false), item = Child(tile = new GameObject("Tile"), "Item");
			(yes = Child(popup, "Yes")).AddComponent<ButtonTriggerScript>().TriggerObject = buy;
			// Twenty slots, but only the tested index holds the lock label; BuyHorn and BuyVinly
			// get the same array.
			var locks = new GameObject[20];
			locks[index] = lockLabel = Child(tile, "Lock");
			if (horn)
			{
				var hornTile = tile.AddComponent<Garaj_HornSelection>();
				(hornTile.itemIndex, hornTile.popupBuy, hornTile.lockLabel, hornTile.hornItem) = (index, popup, lockLabel, item);
				var changer = hornTile.materialChanger = item.AddComponent<MaterialChangerLock>();
				(changer.model, changer.unlockedMaterial) = (item.AddComponent<Renderer>(), new Material());
				var buyHorn = buy.AddComponent<BuyHorn>();
				(buyHorn.materialChangers = new MaterialChangerLock[14])[index] = changer;
				(buyHorn.lockPricePanels, buyHorn.buySound) = (locks, buy.AddComponent<AudioSource>());
				shownOpen = () => changer.model.material == changer.unlockedMaterial;
				// Leaves the build here, so a horn tile never gets the decal components.
				return;
			}
			var decalTile = tile.AddComponent<Garaj_VinlySelection>();
			(decalTile.itemIndex, decalTile.popupBuy, decalTile.lockLabel, decalTile.vinlyItem) = (index, popup, lockLabel, item);
			SpriteRenderer icon = decalTile.vinlyIconRenderer = item.AddComponent<SpriteRenderer>();
			var buyVinly = buy.AddComponent<BuyVinly>();
			(buyVinly.sliderIconRenderer = new SpriteRenderer[20])[index] = icon;
			(buyVinly.lockPricePanels, buyVinly.buySound) = (locks, buy.AddComponent<AudioSource>());
			shownOpen = () => icon.color == Color.white;
		});
	}

	[Theory]
	[InlineData(true, 3, "h03", true)]
	[InlineData(true, 7, "h01", true)]
	[InlineData(true, 9, "h02", true)]
	[InlineData(true, 13, "h04", true)]
	[InlineData(false, 1, "decal01", true)]
	[InlineData(false, 5, "decal04", true)]
	[InlineData(false, 6, "decal03", true)]
	[InlineData(false, 7, "decal02", true)]
	[InlineData(false, 17, "decal05", true)]
	[InlineData(false, 19, "decal06", true)]
	[InlineData(true, 9, "h02", false)]
	[InlineData(false, 17, "decal05", false)]
	public void AnInAppHornOrDecalIsUnlockedAndSelectedOnlyWhenPaid(bool horn, int index, string product, bool paid)
	{
		BuildMenu();
		BuildItem(horn, index);
		// The answer is set before the clicks, so the purchase that Yes starts is paid or
		// cancelled.
		InAppBilling.AnswerPaid(paid);

		Assert.True(Host.Click(tile));
		Assert.True(Host.Click(yes));
		Host.Frame();

		// Example: a paid horn 3 logs "Store: purchased h03"; a cancelled one logs "Store:
		// purchase cancelled h03".
		Assert.Contains("Store: purchase" + (paid ? "d " : " cancelled ") + product, Host.Logs);
		Assert.Equal(paid ? 1 : 0, PlayerPrefs.GetInt((horn ? "hornLock" : "vinlyLock") + index));
		Assert.Equal(paid ? index : -1, horn ? GameManager.getSelectedHorn() : GameManager.getSelectedVinly());
		Assert.Equal(paid ? index : -1, PlayerPrefs.GetInt(horn ? "selectedHorn" : "selectedVinly"));
		// Unity's == reports a destroyed object as null, so this checks that paying, and only
		// paying, destroys the lock label.
		Assert.Equal(paid, lockLabel == null);
		Assert.Equal(paid, shownOpen());
		// HornAmount defaults to 15; a paid horn adds its own usage reward, and the coins stay at
		// 75000 because the store paid.
		Assert.Equal(15 + (paid && horn ? PlayerManager.GetHornUsageReward(index) : 0), PlayerPrefs.GetInt("HornAmount", 15));
		Assert.Equal(75000, PlayerManager.GetMoney());
	}

	// Job 51 through the horn popup's and the coin shop's video buttons.
	[Theory]
	[InlineData(true, 17, 76000)]
	[InlineData(false, 15, 75000)]
	public void AFinishedAdGivesTwoHornUsesOrAThousandCoinsAndTheHornVideoIsOfferedOnlyWhenReady(bool adReady, int uses, int money)
	{
		BuildMenu();
		// Without this reset, the tests take an ad as ready.
		if (!adReady)
			Advertisement.Reset();
		hornPopup.SetActive(true);
		Assert.Equal(adReady, hornUses[11].activeSelf);
		Assert.True(hornPopup.GetComponent<UIGrid>().enabled);

		// The horn video click lands only when an ad is ready, while the coin shop's video click
		// always lands. Ready: 15 + 2 = 17 uses and 75000 + 1000 = 76000 coins; not ready: neither
		// changes.
		Assert.Equal(adReady, Host.Click(hornUses[11]));
		Assert.True(Host.Click(shop[11]));

		Assert.Equal(uses, PlayerPrefs.GetInt("HornAmount", 15));
		Assert.Equal(money, PlayerManager.GetMoney());
		// The "0,000" format groups thousands, so 76000 shows as "76,000".
		Assert.Equal(money.ToString("0,000"), moneyLabel.guiText.text);
	}

	// isForCoin and isFacebookShare pick the claim a button checks: the coin share, the coin tweet,
	// the horn share or the horn tweet.
	[Theory]
	[InlineData("isShared", 0)]
	[InlineData("isTwitted", 1)]
	[InlineData("SharedForHorn", 2)]
	[InlineData("TweetedForHorn", 3)]
	public void AClaimedOfferLosesItsButtonAndTheOthersStay(string claim, int removed)
	{
		PlayerPrefs.SetInt(claim, 1);
		BuildMenu();
		var buttons = new GameObject[4];
		Host.Build(() => {
			for (int i = 0; i < 4; i++)
			{
				// i = 0 is the coin share (isShared), 1 the coin tweet (isTwitted), 2 the horn
				// share and 3 the horn tweet, matching the removed index.
				var check = (buttons[i] = new GameObject("Offer")).AddComponent<CheckForFacebookShare>();
				(check.isForCoin, check.isFacebookShare) = (i < 2, i % 2 == 0);
			}
		});
		// After a frame, the button whose claim is stored has been destroyed and compares equal to
		// null.
		Host.Frame();

		for (int i = 0; i < 4; i++)
			Assert.Equal(i != removed, buttons[i] != null);
	}

	[Theory]
	[InlineData(false, 75000)]
	[InlineData(true, 225000)]
	public void ACoinPackShowsItsPriceOpensHalfASecondLaterAndGivesItsCoinsWhenPaid(bool paid, int money)
	{
		BuildMenu();
		TextMesh price = shop[3].GetComponentInChildren<TextMesh>();
		Assert.True(string.IsNullOrEmpty(price.text));
		Host.Frame();
		Assert.Equal("$2.99", price.text);
		Host.Frames(24);
		Assert.False(Host.Click(shop[3]));
		Host.Frames(2);
		InAppBilling.AnswerPaid(paid);

		Assert.True(Host.Click(shop[3]));

		Assert.Contains("Flurry event: Shop : CoinPack2", Host.Logs);
		Assert.Contains("Store: purchase inapp.coins2", Host.Logs);
		// Pack id 3 sells "inapp.coins2", whose amount is 150000, so paying gives 75000 + 150000 =
		// 225000.
		Assert.Equal(money, PlayerManager.GetMoney());
		Assert.Equal(money.ToString("0,000"), moneyLabel.guiText.text);
	}

	// Jobs 22, 48 and 53: the horn popup's and the coin shop's share and tweet buttons, and the
	// one-shot share object.
	[Fact]
	public void EachShareAndTweetOfferGivesItsOwnRewardOnceAndTheShareObjectNone()
	{
		BuildMenu();
		GameObject share = null;
		Host.Build(() => (share = Child(null, "FacebookShare", false)).AddComponent<FacebookShare>().fbManager = social);
		var posted = new List<object>();
		// Collects every finished Twitter request so the posts can be counted and read.
		TwitterManager.requestDidFinishEvent += posted.Add;
		hornPopup.SetActive(true);

		share.SetActive(true);
		// The share object switches itself off and gives no coins.
		Assert.False(share.activeSelf);
		Assert.Equal(75000, PlayerManager.GetMoney());
		foreach (GameObject button in new[] { shop[0], shop[0], hornUses[0], hornUses[0], shop[1], shop[1], hornUses[1], hornUses[1] })
			Assert.True(Host.Click(button));

		// One dialog from the share object and four from the two share buttons clicked twice, so a
		// share dialog opens even after the claim.
		Assert.Equal(5, Host.Logs.FindAll(line => line == "Show Facebook Share Dialog").Count);
		Assert.Equal("https://example.org/minibus", FacebookAndroid.LastShareDialog["link"]);
		// The first tweet only signs in through the login dialog; each later one posts once.
		Assert.Equal(3, posted.Count);
		Assert.Equal("Racing my minibus!", ((Dictionary<string, object>)posted[0])["text"]);
		// Each coin offer pays 2500 only once, and each horn offer gives 10 uses only once,
		// despite the double clicks.
		Assert.Equal(75000 + 2 * 2500, PlayerManager.GetMoney());
		Assert.Equal("80,000", moneyLabel.guiText.text);
		Assert.Equal(15 + 2 * 10, PlayerPrefs.GetInt("HornAmount"));
		foreach (string claim in new[] { "isShared", "isTwitted", "SharedForHorn", "TweetedForHorn" })
			Assert.Equal(1, PlayerPrefs.GetInt(claim));
		// The popup is closed and reopened so its labels are read again from the stored claims.
		hornPopup.SetActive(false);
		hornPopup.SetActive(true);
		Assert.Equal("Already Shared", hornUses[0].GetComponentInChildren<TextMesh>().text);
		Assert.Equal("Already Tweeted", hornUses[1].GetComponentInChildren<TextMesh>().text);
	}

	// OpenWebPage opens GameManager.advertisementUrl, which nothing in the game assigns.
	[Theory]
	[InlineData(typeof(FBPageLike), "fb://profile/000000000000000")]
	[InlineData(typeof(Like), "https://m.facebook.com/SampleGamePage?fref=ts")]
	[InlineData(typeof(OpenWebPage), null)]
	public void PageButtonsOpenTheirPage(Type script, string url)
	{
		GameObject page = null;
		// The script is added while the object is inactive, so its activation below is what opens
		// the page.
		Host.Build(() => (page = Child(null, script.Name, false)).AddComponent(script));

		page.SetActive(true);
		if (script == typeof(FBPageLike))
			Assert.True(Host.Click(page));

		// Only FBPageLike stays active and needs a click; the other two switch themselves off on
		// activation.
		Assert.Equal(script == typeof(FBPageLike), page.activeSelf);
		Assert.Equal(new[] { url }, Host.OpenedUrls);
	}
}
