/*
 * Loads and shows AdMob interstitials on Android through the AdMobAndroid plugin. Start publishes
 * the component as a static instance and requests the first ad. OnEnable and OnDisable hook the
 * plugin's received, failed and dismissed events, and each dismissal requests the next ad. Static
 * wrappers let other scripts show an ad or read the flag through that instance.
 */
using UnityEngine;



public class AdMobHandler : MonoBehaviour {

    private const int OPEN_COUNT = 1;



    public static  AdMobHandler instance;
    private bool isIntersReady;
    private bool shouldShowAds = true;
    private string isFirstStartAfterUpdateString = "isFirstStartAfterUpdate";
    private string shouldShowAdsString = "ShouldShowAds";


    // Use this for initialization
    void Start () 
	{
		
		
		// The static wrappers below do nothing until this runs; if several handlers exist, the
		// last one to start wins.
		instance = this;

	    shouldShowAds = true;
        PlayerPrefs.SetInt(shouldShowAdsString, 1);

        if (shouldShowAds)
	    {
	        isIntersReady = false;
	        _RequestAd ();
	    }
	}

    void _RequestAd ()
	{
	    if (shouldShowAds)
	    {
	        AdMobAndroid.requestInterstital ("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
	    }
	}

    void OnEnable ()
	{
	    if (shouldShowAds)
	    {
	        isIntersReady = false;
	        // Unity calls OnEnable before Start, so these handlers are attached before the first
	        // request is made.
	        AdMobAndroidManager.interstitialReceivedAdEvent += interstitialDidReceiveAdEvent;
	        AdMobAndroidManager.interstitialFailedToReceiveAdEvent += interstitialFailedToReceiveAdEvent;
	        AdMobAndroidManager.interstitialDismissingScreenEvent += dismissedInterstAdEvent;
	    }
	}

    void OnDisable ()
	{
	    if (shouldShowAds)
	    {
	        isIntersReady = false;
	        // Removing the same handlers keeps the static plugin events from calling into a
	        // disabled or destroyed component.
	        AdMobAndroidManager.interstitialReceivedAdEvent -= interstitialDidReceiveAdEvent;
	        AdMobAndroidManager.interstitialFailedToReceiveAdEvent -= interstitialFailedToReceiveAdEvent;
	        AdMobAndroidManager.interstitialDismissingScreenEvent -= dismissedInterstAdEvent;
	    }
    }



    void interstitialDidReceiveAdEvent()
	{
	    isIntersReady = true;
	    Debug.Log ("Interstitial Did Receive");
	}

    void interstitialFailedToReceiveAdEvent(string error)
	{
	    isIntersReady = false;
	    Debug.Log ("interstitialFailedToReceiveAdEvent: " + error);
	}

	void dismissedInterstAdEvent() { 
		
		if (shouldShowAds) {
			// Loading the next interstitial as soon as one closes means a later ShowInterstAd call
			// can find one already loaded.
			_RequestAd ();
	    } 
	}
	

	


    public static void ShowInterstAd ()
	{
	    if (instance)
	    {
	        instance._ShowInterstAd ();
	    }
	}

    void _ShowInterstAd ()
	{
	    if (shouldShowAds)
	    {
	        AdMobAndroid.displayInterstital ();
	        Debug.Log ("Showing Interstital Ad");
	    }
    }

    public static bool ShouldShowAds ()
	{
	    return instance && instance.shouldShowAds;
	}

    public static void UpdateShouldShowAds ()
	{
	    if (instance)
	    {
	        instance._UpdateShouldShowAds ();
	    }
	}
    void _UpdateShouldShowAds ()
    {
        shouldShowAds = true;

        PlayerPrefs.SetInt (shouldShowAdsString, 1);
    }
}
