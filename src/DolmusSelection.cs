using UnityEngine;

/// <summary>
/// The race's minibuses, one per driver. The one in play is the selected driver's; only it is
/// shown. selectedDolmus reads the selection itself, so scripts that look it up in their own
/// Awake see it whatever order the scene wakes in.
/// </summary>
public class DolmusSelection : MonoBehaviour {

	public GameObject[] dolmusList;

	public int selectedDolmus {
		get { return GameManager.getSelectedDriver(); }
	}

	void Awake() {
		for(int i = 0; i < dolmusList.Length; i++) {
			dolmusList[i].SetActive(i == selectedDolmus);
		}
	}
}
