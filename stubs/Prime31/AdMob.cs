// Stand-in for the Prime31 AdMob plug-in for Android (AdMobAndroid, AdMobAndroidManager): no ad is
// shown. Every interstitial request is filled at once and a displayed one is dismissed at once;
// the banner is only a flag a test can read (BannerShown).
using System;

public enum AdMobAdPlacement
{
	TopCenter,
	BottomCenter,
}

public enum AdMobAndroidAd
{
	phone320x50,
}

public static class AdMobAndroid
{
	static bool bannerCreated;
	static bool bannerHidden;

	/// <summary>An interstitial has been received and not yet displayed.</summary>
	public static bool InterstitialReady { get; private set; }

	/// <summary>A banner exists and is not hidden.</summary>
	public static bool BannerShown { get { return bannerCreated && !bannerHidden; } }

	public static void requestInterstital(string adUnitId)
	{
		InterstitialReady = true;
		AdMobAndroidManager.ReceivedInterstitial();
	}

	/// <summary>Nothing happens without a received interstitial, as on the device.</summary>
	public static void displayInterstital()
	{
		if (!InterstitialReady)
			return;
		InterstitialReady = false;
		AdMobAndroidManager.DismissedInterstitial();
	}

	public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		bannerCreated = true;
		bannerHidden = false;
	}

	public static void hideBanner(bool shouldHide)
	{
		bannerHidden = shouldHide;
	}

	public static void refreshAd()
	{
	}

	public static void destroyBanner()
	{
		bannerCreated = false;
		bannerHidden = false;
	}

	/// <summary>No interstitial, no banner, no subscribers.</summary>
	public static void Reset()
	{
		InterstitialReady = false;
		bannerCreated = false;
		bannerHidden = false;
		AdMobAndroidManager.Clear();
	}
}

public static class AdMobAndroidManager
{
	public static event Action interstitialReceivedAdEvent;
	public static event Action interstitialDismissingScreenEvent;

	/// <summary>Never raised: every request is filled.</summary>
	public static event Action<string> interstitialFailedToReceiveAdEvent
	{
		add { }
		remove { }
	}

	internal static void ReceivedInterstitial()
	{
		if (interstitialReceivedAdEvent != null)
			interstitialReceivedAdEvent();
	}

	internal static void DismissedInterstitial()
	{
		if (interstitialDismissingScreenEvent != null)
			interstitialDismissingScreenEvent();
	}

	internal static void Clear()
	{
		interstitialReceivedAdEvent = null;
		interstitialDismissingScreenEvent = null;
	}
}
