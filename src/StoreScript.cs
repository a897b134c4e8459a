using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// In-app purchases. At start it asks the store for every product and fills GameManager's price
/// tables; a paid purchase grants its product: the Christmas driver, an in-app horn or decal, or
/// a coin pack (coinPackIds[i] is the shop button with id i + 2 and gives coinPackAmounts[i]).
/// A cancelled purchase grants nothing.
/// </summary>
public class StoreScript : MonoBehaviour {

	public static bool boughtIA;

	public string[] coinPackIds = new string[0];
	public int[] coinPackAmounts = new int[0];

	const string abiId = "inapp.christmasdriver";
	// The store ids of the in-app horns and decals, in the order of GameManager.hornCost and
	// vinlyCost, and the item each one unlocks.
	static readonly string[] hornIds = {"h01", "h02", "h03", "h04"};
	static readonly int[] hornIndexes = {7, 9, 3, 13};
	static readonly string[] vinlyIds = {"decal01", "decal02", "decal03", "decal04", "decal05", "decal06"};
	static readonly int[] vinlyIndexes = {1, 7, 6, 5, 17, 19};

	static Dictionary<string, string> prices = new Dictionary<string, string>();

	void OnEnable() {
		InAppBilling.productsReceivedEvent += ProductsReceived;
		InAppBilling.purchaseSucceededEvent += PurchaseSucceeded;
		InAppBilling.purchaseCancelledEvent += PurchaseCancelled;
	}

	void OnDisable() {
		InAppBilling.productsReceivedEvent -= ProductsReceived;
		InAppBilling.purchaseSucceededEvent -= PurchaseSucceeded;
		InAppBilling.purchaseCancelledEvent -= PurchaseCancelled;
	}

	void Start() {
		List<string> productIds = new List<string>(coinPackIds);
		productIds.AddRange(hornIds);
		productIds.AddRange(vinlyIds);
		productIds.Add(abiId);
		InAppBilling.requestProducts(productIds.ToArray());
	}

	public static void RequestPurchase(string productId) {
		Debug.Log("Store: purchase " + productId);
		InAppBilling.purchaseProduct(productId);
	}

	/// <summary>
	/// The store's price of the product, or an empty string until the store has answered.
	/// </summary>
	public static string GetPrice(string productId) {
		string price;
		return prices.TryGetValue(productId, out price) ? price : string.Empty;
	}

	void ProductsReceived(Dictionary<string, string> products) {
		prices = products;
		for (int i = 0; i < coinPackIds.Length; i++) {
			GameManager.moneyCost[i] = GetPrice(coinPackIds[i]);
		}
		for (int i = 0; i < hornIds.Length; i++) {
			GameManager.hornCost[i] = GetPrice(hornIds[i]);
		}
		for (int i = 0; i < vinlyIds.Length; i++) {
			GameManager.vinlyCost[i] = GetPrice(vinlyIds[i]);
		}
		GameManager.storeRetrieved = true;
	}

	void PurchaseSucceeded(string productId) {
		Debug.Log("Store: purchased " + productId);
		boughtIA = true;
		if (productId == abiId) {
			Singleton<BuyAbi>.Instance.BuyAbiSucceed();
		}
		int index = System.Array.IndexOf(hornIds, productId);
		if (index != -1) {
			BuyHorn.HornPurchased(hornIndexes[index]);
		}
		index = System.Array.IndexOf(vinlyIds, productId);
		if (index != -1) {
			BuyVinly.VinlyPurchased(vinlyIndexes[index]);
		}
		index = System.Array.IndexOf(coinPackIds, productId);
		if (index != -1) {
			PlayerManager.GainMoney(coinPackAmounts[index]);
			ShowMoney();
		}
	}

	/// <summary>
	/// Refreshes the money label, found by its tag as GameAdsHandler finds it.
	/// </summary>
	public static void ShowMoney() {
		GameObject label = GameObject.FindGameObjectWithTag("GetMoney");
		if (label && label.GetComponent<GetMoney>()) {
			label.GetComponent<GetMoney>().UpdateMoney();
		}
	}

	void PurchaseCancelled(string productId) {
		Debug.Log("Store: purchase cancelled " + productId);
	}
}
