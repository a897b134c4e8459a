// The start's coin shop on the menu (level 1): the store, the ads handler and the shop's buttons
// wired as the menu scene wires them, and the visit the start pays it.
using System;
using UnityEngine;

static partial class Program
{
	static readonly string[] coinPackIds = { "inapp.coins1", "inapp.coins2", "inapp.coins3" };
	static readonly int[] coinPackAmounts = { 50000, 150000, 500000 };
	static readonly string[] coinPackPrices = { "$0.99", "$2.99", "$7.99" };

	// The store, the video ads and the coin shop (hidden) with its share, tweet, coin pack and
	// video buttons, opened by the shop button on the main menu.
	static GameObject BuildShop(GameObject mainMenu)
	{
		for (int i = 0; i < coinPackIds.Length; i++)
			InAppBilling.Prices[coinPackIds[i]] = coinPackPrices[i];
		var store = new GameObject("Store").AddComponent<StoreScript>();
		store.coinPackIds = coinPackIds;
		store.coinPackAmounts = coinPackAmounts;
		new GameObject("Ads").AddComponent<GameAdsHandler>();
		var social = new GameObject("FacebookTwitterManager").AddComponent<FacebookTwitterManager>();
		social.shareName = "Minibus racing";
		social.shareDescription = social.tweetText = "Racing my minibus through the city traffic!";

		var shop = new GameObject("CoinShop");
		ShopButton(shop, "Share", 0, null);
		ShopButton(shop, "Tweet", 1, null);
		for (int i = 0; i < coinPackIds.Length; i++)
			ShopButton(shop, "CoinPack" + (i + 1), i + 2, coinPackIds[i]);
		ShopButton(shop, "Video", 11, null);
		shop.SetActive(false);

		var open = Child(mainMenu, "ShopButton");
		var button = open.AddComponent<ButtonControlGUI>();
		button.renderer = open.AddComponent<SpriteRenderer>();
		button.triggerObject = shop;
		return shop;
	}

	static void ShopButton(GameObject shop, string name, int id, string productId)
	{
		var go = Child(shop, name);
		var button = go.AddComponent<BuyButtonScript>();
		button.id = id;
		button.inAppIdAffix = productId;
		button.sRenderer = go.AddComponent<SpriteRenderer>();
		button.cost = Child(go, "Cost").AddComponent<TextMesh>();
		// A coin pack can't be bought until its price shows.
		go.AddComponent<BoxCollider>().enabled = productId == null;
	}

	// Opens the shop, reads the store's prices, asks for a coin pack, watches a video and shares
	// twice, printing the money after each.
	static void VisitShop()
	{
		Host.Click(Find("ShopButton"));
		Host.Frames(30);
		Console.Write("Coin shop " + Shown("CoinShop") + ", prices:");
		for (int i = 0; i < coinPackIds.Length; i++)
			Console.Write(" " + coinPackIds[i] + " " + Find("CoinPack" + (i + 1)).GetComponentInChildren<TextMesh>().text);
		Console.WriteLine();
		int money = PlayerManager.GetMoney();
		Host.Click(Find("CoinPack1"));
		Console.WriteLine("Tap on coin pack 1: the store answers unpaid, money " + money + " -> " + PlayerManager.GetMoney());
		money = PlayerManager.GetMoney();
		Host.Click(Find("Video"));
		Console.WriteLine("Tap on the video button: the ad is watched, money " + money + " -> " + PlayerManager.GetMoney()
			+ " (label \"" + GameObject.FindGameObjectWithTag("GetMoney").guiText.text + "\")");
		money = PlayerManager.GetMoney();
		Host.Click(Find("Share"));
		Host.Click(Find("Share"));
		Console.WriteLine("Two taps on share: rewarded once, money " + money + " -> " + PlayerManager.GetMoney());
		Host.Click(Find("ShopButton"));
	}
}
