/*
 * Each frame, enables targetScript only while activeMenu is active and the required unlocks or
 * selections are in place.
 */
using UnityEngine;

public class SelfScriptController : MonoBehaviour {

	public GameObject activeMenu;
	public MonoBehaviour targetScript;
	public bool isDriverControl;
	public bool isTrackControl;
	
	void Update () {
		// Sets the base state first; the checks below can only turn the script off, so any failed
		// condition wins.
		if (activeMenu.activeSelf) {
			targetScript.enabled = true;
		} else {
			targetScript.enabled = false;
		}

		if (isDriverControl == true && PlayerManager.isTrack0Open() == false) {
			targetScript.enabled = false;
		}

		// Track controls need missile 0 open and a selected missile; getSelectedMissile returning
		// -1 means none is selected.
		if (isTrackControl == true && PlayerManager.isMissileOpen(0) == false) {
			targetScript.enabled = false;
		}

		if (isTrackControl == true && GameManager.getSelectedMissile() == -1) {
			targetScript.enabled = false;
		}
	}
}
