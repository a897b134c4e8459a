using UnityEngine;

/// <summary>
/// On a driver card: selects that driver (0 to 4) and swaps the main menu for track selection.
/// </summary>
public class TrackSelectEnable : MonoBehaviour {

	public int driverIndex;
	public MenuScript menuScript;
	public GameObject trackSelectionMenu;

	public void ClickedTriggerScript() {
		GameManager.setSelectedDriver(driverIndex);
		menuScript.killMenu();
		trackSelectionMenu.SetActive(true);
	}
}
