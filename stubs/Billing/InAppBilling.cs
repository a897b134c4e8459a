// Stand-in for the device's in-app billing plug-in; there is no store here. It serves every product
// it is asked for at the price in Prices ("$0.99" unless a host or test set another), and answers
// every purchase unpaid (purchaseCancelledEvent). Only a test's own call to AnswerPaid makes it
// answer paid (purchaseSucceededEvent). Answers come at once.
using System;
using System.Collections.Generic;

public static class InAppBilling
{
	static bool answerPaid;

	/// <summary>Product id to its price as the store shows it.</summary>
	public static readonly Dictionary<string, string> Prices = new Dictionary<string, string>();

	public static event Action<Dictionary<string, string>> productsReceivedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseCancelledEvent;

	public static void requestProducts(string[] productIds)
	{
		var products = new Dictionary<string, string>();
		foreach (string id in productIds)
		{
			string price;
			products[id] = Prices.TryGetValue(id, out price) ? price : "$0.99";
		}
		if (productsReceivedEvent != null)
			productsReceivedEvent(products);
	}

	public static void purchaseProduct(string productId)
	{
		Action<string> answer = answerPaid ? purchaseSucceededEvent : purchaseCancelledEvent;
		if (answer != null)
			answer(productId);
	}

	/// <summary>For a test only: from now on purchases are paid (true) or cancelled (false).</summary>
	public static void AnswerPaid(bool paid)
	{
		answerPaid = paid;
	}

	/// <summary>Unpaid answers, default prices, no subscribers.</summary>
	public static void Reset()
	{
		answerPaid = false;
		Prices.Clear();
		productsReceivedEvent = null;
		purchaseSucceededEvent = null;
		purchaseCancelledEvent = null;
	}
}
