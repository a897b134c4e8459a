/*
 * Holds the player's horn count as a singleton, loaded from PlayerPrefs (15 when nothing is
 * saved). Every change is saved back and the on-screen label is refreshed. Buying by index opens
 * an ad, a share or a tweet, or spends money on a fixed horn pack, and shows the in-app popup when
 * money is short. It also keeps whether the player has shared or tweeted for horns, read once in
 * Awake and stored as 1 when set.
 */
using UnityEngine;
using Parse;

public class HornManager : MonoBehaviour {
	
	public static HornManager instance;
	
	int curHornAmount;
	int initialHornAmount = 15;
	string hornAmountString = "HornAmount";
	
	public GameObject inAppPopUp;
	public GameObject hornUsageBuyPopUp;
	
	/// <summary>
	/// Parallel tables by purchase index: index 2 costs 50000 for 15 horns, and index 4 costs
	/// 500000 for 125. Indices 0 and 1 are handled as share and tweet before these tables are read.
	/// </summary>
	int[] hornPrices = new int[]{0,0,50000,150000,500000};
	int[] hornAmounts = new int[]{10,10,15,50,125};
	
	bool sharedForHorn;
	bool tweetedForHorn;
	string isSharedForHornString = "SharedForHorn";
	string isTweetedForHornString = "TweetedForHorn";
	
	public GetMoney moneyText;
	
	void Awake()
	{
		instance = this;
		curHornAmount = PlayerPrefs.GetInt(hornAmountString,initialHornAmount);
		
		_RefreshShareTweetStatus();
	}
	
	public static void BuyHorn(int index)
	{
		instance._BuyHorn(index);
	}
	
	private void _BuyHorn(int index)
	{
		// Index 11 lies outside the tables and is checked first, so it never reaches them.
		if(index == 11)
		{
			GameAdsHandler.ShowImpact(GameAdsHandler.ShowingFor.HornUsage);
		}
		else if(index == 0)
		{
			FacebookTwitterManager.ShareForHorn();
		}
		else if(index == 1)
		{
			FacebookTwitterManager.TweetForHorn();
		}
		else if(PlayerManager.GetMoney() >= hornPrices[index])
		{
			PlayerManager.ReduceMoney(hornPrices[index]);
			_GainHorn(hornAmounts[index]);
			
			_ShowHornUsageBoughtAlert(hornAmounts[index]);
			
			_SaveHornAmount();
		}
		else
		{
			inAppPopUp.SetActive(true);
			hornUsageBuyPopUp.SetActive(false);
		}
		
		moneyText.UpdateMoney();
	}
	
	private void _ShowHornUsageBoughtAlert(int amount)
	{
	}
	
	public static void GainHornSocial()
	{
		instance._GainHorn(10);
	}
	
	public static void GainHorn(int amount=2)
	{
		instance._GainHorn(amount);
	}
	
	private void _GainHorn(int amount)
	{
		curHornAmount += amount;
		_SaveHornAmount();
	}
	
	public static void UseHorn()
	{
		instance._UseHorn(1);
	}
	
	public static void UseHorn(int amount)
	{
		instance._UseHorn(amount);
	}
	
	private void _UseHorn(int amount)
	{
		// Only a positive count is reduced, but by the full amount, so using 3 with 1 left gives
		// -2.
		if(curHornAmount > 0)
		{
			curHornAmount -= amount;
			_SaveHornAmount();
		}
	}
	
	public static int GetHornRewardAmount(int index)
	{
		return instance.hornAmounts[index];
	}
	
	public static int GetHornUsagePrice(int index)
	{
		return instance.hornPrices[index];
	}
	
	public static int GetCurrentHornAmount()
	{
		return instance.curHornAmount;
	}
	
	private void _SaveHornAmount()
	{		
		PlayerPrefs.SetInt(hornAmountString, curHornAmount);
		HornCurrentAmountLabel.RenewHornAmount();
	}
	
	
	public static bool IsSharedForHorn()
	{
		return instance.sharedForHorn;
	}
	
	public static void SetSharedForHorn()
	{
		instance._SetSharedForHorn();
	}
	
	private void _SetSharedForHorn()
	{
		sharedForHorn = true;
		PlayerPrefs.SetInt(isSharedForHornString,1);
	}
	
	public static bool IsTweetedForHorn()
	{
		return instance.tweetedForHorn;
	}
	
	public static void SetTweetedForHorn()
	{
		instance._SetTweetedForHorn();
	}
	
	private void _SetTweetedForHorn()
	{
		tweetedForHorn = true;
		PlayerPrefs.SetInt(isTweetedForHornString,1);
	}
	
	private void _RefreshShareTweetStatus()
	{
		if(PlayerPrefs.GetInt(isTweetedForHornString,0) == 1)
		{
			tweetedForHorn = true;
		}
		else
		{
			tweetedForHorn = false;
		}
		
		if(PlayerPrefs.GetInt(isSharedForHornString,0) == 1)
		{
			sharedForHorn = true;
		}
		else
		{
			sharedForHorn = false;
		}
	}
}
