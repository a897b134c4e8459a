/*
 * Hides every missile icon and then shows the one at ClickedMissile.clickedMissile, unless that
 * value is -1.
 */
using UnityEngine;

public class Popup_Jetpack : MonoBehaviour
{
	 
	public GameObject[] missiles;
	public GameObject yesButton;
	public GameObject yesButtonDeactivated;

	void OnEnable ()
	{
		foreach (GameObject missile in missiles) {
			missile.SetActive(false);
		}
		if (ClickedMissile.clickedMissile != -1) {
			missiles [ClickedMissile.clickedMissile].SetActive(true);
		}
	}
}
