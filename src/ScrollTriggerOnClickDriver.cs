/*
 * Handles a click on a driver card: it opens the driver if it is unlocked, and otherwise shows the
 * buy panel.
 */
using UnityEngine;

public class ScrollTriggerOnClickDriver : MonoBehaviour
{
	public TrackSelectEnable TriggerScript;
	public GameObject BuyPanel;
	public int DriverIndex;
	private float activationTime;
	float activationDelay = 1;

	void OnEnable ()
	{
		activationTime = Time.time;		
	}

	void OnClick ()
	{
		// Clicks within activationDelay (1 second) after the object is enabled are ignored, so a
		// tap that opened this menu does not also select a driver.
		if (activationTime + activationDelay < Time.time) {
			bool trigger = false;
			// DriverIndex is one more than the PlayerManager driver number: 1 always opens, 2 to 5
			// check driver1 to driver4, and any other value leaves trigger false and shows the buy
			// panel.
			switch (DriverIndex) {
			case 1:
				trigger = true;
				break;
			case 2:
				trigger = PlayerManager.isDriver1Open();
				break;
			case 3:
				trigger = PlayerManager.isDriver2Open();
				break;
			case 4:
				trigger = PlayerManager.isDriver3Open();
				break;
			case 5:
				trigger = PlayerManager.isDriver4Open();
				break;

			}
		
			if (trigger == true) {
				TriggerScript.ClickedTriggerScript();
			} else {
				BuyPanel.SetActive(true);
			}
		}
	}
}
