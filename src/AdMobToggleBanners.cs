using UnityEngine;

public class AdMobToggleBanners : MonoBehaviour {

	public bool activate;

	// Use this for initialization
	void OnEnable () {
		// Applied on every enable, so re-enabling the object sets the banner state again.
		AdmobShowBanner.ChangeBannerState (activate);
	}
}
