/*
 * Shows an interstitial through the shared AdMobHandler whenever this object is enabled.
 */
using UnityEngine;

public class AdMobShowInterstOnEnable : MonoBehaviour {

	void OnEnable () {
		AdMobHandler.ShowInterstAd ();
	}

}
