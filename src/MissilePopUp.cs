/*
 * Each time the popup opens, it shows only the clicked missile's model and picks the enabled or
 * greyed-out yes button by affordability.
 */
using UnityEngine;

public class MissilePopUp : MonoBehaviour {

	public GameObject[] missiles;
	public GameObject yesButton;
	public GameObject yesButtonDeactivated;

	void OnEnable () {
		foreach(GameObject missile in missiles){
			missile.SetActive(false);		
		}
		
		if(ClickedMissile.clickedMissile != -1) {
			missiles [ClickedMissile.clickedMissile].SetActive (true);

			// Money must strictly exceed the cost, so equal money shows the deactivated button.
			if(PlayerManager.GetMoney () > PlayerManager.GetMissileCost(ClickedMissile.clickedMissile)) {
				yesButton.SetActive(true);
				yesButtonDeactivated.SetActive(false);
			} else {
				yesButton.SetActive(false);
				yesButtonDeactivated.SetActive(true);
			}
		}
	}
}
