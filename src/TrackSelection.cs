using UnityEngine;

/// <summary>
/// The track selection menu. killMenu hides it, as MenuScript.killMenu hides the main menu.
/// </summary>
public class TrackSelection : MonoBehaviour {

	public void killMenu() {
		gameObject.SetActive(false);
	}
}
