/*
 * OnClick hides every object in deactivate, then shows every object in activate.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {
	public GameObject[] activate;
	public GameObject[] deactivate;
	void OnClick() {
		foreach (GameObject item in deactivate) {
			item.SetActive(false);
		}
		// Runs second, so an object listed in both arrays ends up active.
		foreach (GameObject item in activate) {
			item.SetActive(true);
		}
	}
}
