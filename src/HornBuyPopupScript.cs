/*
 * Each time the popup opens, it shows the watch-video button only when an ad is ready, and enables
 * the grid either way.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class HornBuyPopupScript : MonoBehaviour {

	public GameObject watchVideoButton;
	public UIGrid grid;
	
	void OnEnable()
	{
		if(Advertisement.isReady())
		{
			watchVideoButton.SetActive(true);
			grid.enabled = true;
		}
		else
		{
			watchVideoButton.SetActive(false);
			grid.enabled = true;
		}
	}
	
}
