/*
 * Initializes Unity Ads in Awake when the platform supports it and shows a rewarded video on
 * request. ShowImpact records what the video is for before showing it. The result callback grants
 * a reward only for a finished video: 2 horns for HornUsage, or 1000 money for Coin.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class GameAdsHandler : MonoBehaviour
{
	public enum ShowingFor
	{
		NaN,
		HornUsage,
		Coin
	}
	public static GameAdsHandler instance;
	GetMoney moneyText;

	ShowingFor ImpactFor = ShowingFor.NaN;

	bool isShowingImpact = false;

	void Awake()
	{
		instance = this;
		if (Advertisement.isSupported)
		{
			Advertisement.allowPrecache = true;
			Advertisement.Initialize("YOUR_GAME_ID", false);
		}
		else
		{
			Debug.Log("UnityAds Platform not supported");
		}
	}
	
	void GameAdCampaignsOn() {
	}
	
	void GameAdImpactStarted() {

		isShowingImpact = true;
	}
	
	void GameAdImpactCompleted(ShowResult videoResult) {
		Debug.Log("Impact Complete");
		isShowingImpact = false;
		if (videoResult == ShowResult.Finished)
		{
			if (ImpactFor == ShowingFor.HornUsage)
			{
				HornManager.GainHorn(2);
			}
			else if (ImpactFor == ShowingFor.Coin)
			{
				PlayerManager.GainMoney(1000);
				// The money display is found by tag and then cached. When no active object carries
				// the tag, the money is still added but no display is refreshed.
				if (!moneyText)
				{
					GameObject g = GameObject.FindGameObjectWithTag("GetMoney");
					if (g && g.activeInHierarchy)
					{
						moneyText = g.GetComponent<GetMoney>();
					}
				}
				if (moneyText)
				{
					moneyText.UpdateMoney();
				}
			}
			
		}
	}

	public static void ShowImpact(ShowingFor type)
	{
		instance.ImpactFor = type;
		instance._ShowImpact();
	}

	void _ShowImpact()
	{
		Debug.Log("Show UnityAds");
		ShowOptions options = new ShowOptions();
		options.pause = true;
		options.resultCallback = GameAdImpactCompleted;
		Advertisement.Show(null, options);
	}
}
