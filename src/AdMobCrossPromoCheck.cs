/*
 * When the flag is set, counts starts in PlayerPrefs and swaps the menu and footer for the promo
 * panel on starts 1, 6, 11 and so on.
 */
using UnityEngine;

public class AdMobCrossPromoCheck : MonoBehaviour {

	public GameObject WarningPanel;
	public GameObject PromoPanel ;
	public GameObject MenuPanel ;
	public GameObject FooterPanel ;

	private int adShowingTime;
	private string crossPromoPP = "ShowingCrossPromo";
	public bool isCrossPromoAdActive;
	// Use this for initialization
	void Start () {

		if(isCrossPromoAdActive)
		{

			if (WarningPanel) {
				Destroy (WarningPanel);
			}

			PromoPanel.SetActive (false);
			adShowingTime = PlayerPrefs.GetInt (crossPromoPP, 0);


			if (adShowingTime % 5 == 0) {
				Debug.Log ("Show Promo");
				PromoPanel.SetActive (true);
				MenuPanel.SetActive (false);
				FooterPanel.SetActive (false);
			}
			// Incrementing after the check means the first start reads 0 and shows the promo.
			adShowingTime++;
			PlayerPrefs.SetInt (crossPromoPP, adShowingTime);
		}
	
	}
}
