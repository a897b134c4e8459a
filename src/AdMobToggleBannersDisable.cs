using UnityEngine;

public class AdMobToggleBannersDisable : MonoBehaviour {

	// Use this for initialization
	void OnDisable () {
		// Also runs when the object is destroyed or its scene unloads, hiding the banner then too.
		AdmobShowBanner.ChangeBannerState (false);
	}
}
