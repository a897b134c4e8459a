/*
 * Handles a click on a track card: it enables ObjectToEnable when that track is open, and
 * otherwise shows the buy panel.
 */
using UnityEngine;

public class ScrollTriggerOnClickTrack : MonoBehaviour
{
	public GameObject ObjectToEnable;
	public GameObject BuyPanel;
	public int TrackIndex;
	private float activationTime;
	private float activationDelay = 1;

	void OnEnable ()
	{
		activationTime = Time.time;
	}

	void OnClick ()
	{
		// As with drivers, clicks in the first second after enabling are ignored.
		if (activationTime + activationDelay < Time.time) {
			bool locked = false;

			// TrackIndex maps directly to track0 to track2. Here locked holds the open state, and
			// an index outside 0 to 2 leaves it false, which shows the buy panel.
			switch (TrackIndex) {
			case 0:
				locked = PlayerManager.isTrack0Open();
				break;
			case 1:
				locked = PlayerManager.isTrack1Open();
				break;
			case 2:
				locked = PlayerManager.isTrack2Open();
				break;

			}

			if (locked == true) {
				ObjectToEnable.SetActive(true);
			} else {
				BuyPanel.SetActive(true);
			}
		}
	}
}
