/*
 * Places this object by the selected driver and keeps its renderer hidden when enabled, then shows
 * only the jetpack for the clicked missile once one is active and differs.
 */
using UnityEngine;

public class JetPackAlignment : MonoBehaviour {
	
	public GameObject[] jetpacks;
	int clickedMissileId;

	void OnEnable () {
		if(GameManager.getSelectedDriver() == 1) {
			transform.localPosition = new Vector3(0f, 1.3f, -1f);
		} else {
			transform.localPosition = new Vector3(0f, 1.4f, -1.3f);
		}
		// Starting at -1 makes the first active clicked missile count as a change.
		clickedMissileId = -1;
		gameObject.renderer.enabled = false;
	}

	void Update () {
		if(clickedMissileId != ClickedMissile.clickedMissile && ClickedMissile.isClickedMissileActive) {
			clickedMissileId = ClickedMissile.clickedMissile;
			foreach (GameObject jetpack in jetpacks) {
				jetpack.SetActive(false);
			}
		
			jetpacks [clickedMissileId].SetActive(true);
			gameObject.renderer.enabled = true;
		}
	}
}
