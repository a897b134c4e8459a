/*
 * Shows only the icon of the horn selected in ClickedHorn, together with that horn's usage reward.
 */
using UnityEngine;

public class Popup_Horn : MonoBehaviour
{
	public GameObject[] horns;
	public GameObject yesButton;
	public GameObject yesButtonDeactivated;
	public UILabel rewardAmountLabel;

	void OnEnable ()
	{
		foreach (GameObject horn in horns) {
			horn.SetActive(false);
		}

		// A value of -1 means no horn is selected, and then every icon stays hidden; any other
		// value must be a valid index into horns.
		if (ClickedHorn.clickedHorn != -1) {
			horns[ClickedHorn.clickedHorn].SetActive(true);
			rewardAmountLabel.text = "+" + PlayerManager.GetHornUsageReward(ClickedHorn.clickedHorn);
		}
	}
}
