using UnityEngine;

/// <summary>
/// The footer bar: shows one footer menu at a time, by index (0 is the main menu's, 2 the
/// garage's) or as the object itself. The index form also puts the bar back to its normal size;
/// the garage sets its own size after it.
/// </summary>
public class FooterScript : MonoBehaviour {

	public GameObject[] footerMenus;
	public Vector3 garageScale = Vector3.one;
	Vector3 normalScale;

	void Awake() {
		normalScale = transform.localScale;
	}

	public void ActivateFooterMenu(int index) {
		transform.localScale = normalScale;
		ActivateFooterMenu(footerMenus[index]);
	}

	public void ActivateFooterMenu(GameObject menu) {
		foreach (GameObject footerMenu in footerMenus) {
			footerMenu.SetActive(footerMenu == menu);
		}
		menu.SetActive(true);
	}

	public void ActivateFooterMenuGarageSize() {
		transform.localScale = garageScale;
	}
}
