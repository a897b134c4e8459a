/*
 * Picks and pays a random reward offer. A roll below 3.5 out of 10 gives a 4000 share-video offer
 * when Everyplay recording is supported, and any other roll gives a 1250 watch-ad offer. A click
 * runs the offer. Payment comes later from Everyplay's upload event or from the ad result
 * callback, and each path adds the prize, refreshes the money display and hides the panel.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class EveryplayPrizeHandler : MonoBehaviour
{
	public enum adType
	{
		NaN,
		ShareVideo,
		WatchVideo
	}
	public static EveryplayPrizeHandler instance;
	public GameObject prizePanel;

	bool shouldShowPrizePanel = false;

	int prizeAmount = 0;

	public GetMoney moneyScript;

	adType showAd = adType.NaN;
	void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
		// Subscribing only while enabled means that an upload finishing while this component is
		// disabled pays nothing.
		Everyplay.UploadDidComplete += _UploadCompleteEvent;
	}
	void OnDisable()
	{
		Everyplay.UploadDidComplete -= _UploadCompleteEvent;
	}
	
	void _UploadCompleteEvent(int videoID)
	{
		// The first upload completion pays while the offer is ShareVideo, and ends the offer.
		if (showAd == adType.ShareVideo)
		{
			showAd = adType.NaN;
			PlayerManager.GainMoney(prizeAmount);
			moneyScript.UpdateMoney();
			prizePanel.SetActive(false);
		}
	}

	void GameAdImpactCompleted(ShowResult videoResult)
	{
		// Only a fully finished ad pays. Skipped or failed results leave the panel open and the
		// offer unchanged.
		if (showAd == adType.WatchVideo)
		{

			if (videoResult == ShowResult.Finished)
			{
				PlayerManager.GainMoney(prizeAmount);
				moneyScript.UpdateMoney();
				prizePanel.SetActive(false);
			}
		}
	}

	public static adType ShowPrizePanel()
	{
		return instance._ShowPrizePanel();
	}

	adType _ShowPrizePanel()
	{
		showAd = adType.NaN;
		shouldShowPrizePanel = false;
		float ShowingRate = Random.Range(0f,10f);
		if (ShowingRate < 3.5f && Everyplay.IsRecordingSupported())
		{
			shouldShowPrizePanel = true;
			showAd = adType.ShareVideo;
			prizeAmount = 4000;
		}
		else if (ShowingRate <= 10)
		{
			shouldShowPrizePanel = true;
			showAd = adType.WatchVideo;
			prizeAmount = 1250;
		}
		return showAd;
	}

	public static void ClickedPrizePanel()
	{
		instance._ClickedPrizePanel();
	}
	void _ClickedPrizePanel()
	{
		if (showAd == adType.ShareVideo)
		{
			EveryplayHandler.EveryplayPlayRecordedVideo();
		}
		else if (showAd == adType.WatchVideo)
		{
			ShowOptions options = new ShowOptions();
			options.pause = true;
			options.resultCallback = GameAdImpactCompleted;
			Advertisement.Show(null, options);
		}
	}

	public static int GetPrizeAmount()
	{
		return instance.prizeAmount;
	}
}
