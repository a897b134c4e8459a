using UnityEngine;

/// <summary>
/// Stops the main menu's swiping while any popup is open.
/// </summary>
public class SwipeActivator : MonoBehaviour {

	public SwipeControlXY swipeControl;
	private int openPopUps;

	public void PopUpOpened() {
		openPopUps++;
		swipeControl.enabled = false;
	}

	public void PopUpClosed() {
		openPopUps--;
		swipeControl.enabled = openPopUps <= 0;
	}
}
