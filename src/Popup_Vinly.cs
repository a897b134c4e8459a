/*
 * Hides every vinyl icon and then shows the one at ClickedVinly.clickedVinly, unless that value is
 * -1.
 */
using UnityEngine;

public class Popup_Vinly : MonoBehaviour
{
	public GameObject[] vinlyIcons;
	public GameObject yesButton;
	public GameObject yesButtonDeactivated;

	void OnEnable ()
	{
		foreach (GameObject icon in vinlyIcons) {
			icon.SetActive(false);
		}

		if (ClickedVinly.clickedVinly != -1) {
			vinlyIcons[ClickedVinly.clickedVinly].SetActive(true);
		}
	}
}
