using UnityEngine;
using System.Collections;

public class AdmobShowBanner : MonoBehaviour
{
	private bool shouldShowAds = false;

	public static AdmobShowBanner instance;
	public AdMobAdPlacement adPlacement;

	bool showingBanner = false;
	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		shouldShowAds = AdMobHandler.ShouldShowAds();
	}

	public static void ChangeBannerState(bool showAd)
	{
		if (instance)
			instance._ChangeBannerState(showAd);
	}

	void _ChangeBannerState(bool showAd)
	{
		shouldShowAds = AdMobHandler.ShouldShowAds();
		if (shouldShowAds)
		{
			if (showAd)
			{
				if (showingBanner)
				{
					#if UNITY_ANDROID
					AdMobAndroid.refreshAd();
					#endif
				}
				else
				{
					StartCoroutine(_RequestAd());
				}
				showingBanner = true;
			}
			else if (showingBanner == true)
			{
				showingBanner = false;
				#if UNITY_ANDROID
				AdMobAndroid.hideBanner(true);
				AdMobAndroid.destroyBanner();
				#endif
			}
		}
	}

	IEnumerator _RequestAd()
	{
		if (shouldShowAds)
		{
			Debug.Log("Creating Banner - Request");
			#if UNITY_ANDROID
			AdMobAndroid.createBanner("ca-app-pub-0000000000000000/0000000000", AdMobAndroidAd.phone320x50, adPlacement);
			AdMobAndroid.hideBanner(false);
			#endif
		}
		yield return 1;
	}

	void OnDisable()
	{
		if (shouldShowAds && showingBanner)
		{
			_ChangeBannerState(false);
			showingBanner = false;
		}
	}
}
