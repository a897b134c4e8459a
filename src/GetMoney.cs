/*
 * Shows the player's money on a GUIText when one is set, or else on the TextMesh label, refreshing
 * on enable or whenever UpdateMoney is called.
 */
using UnityEngine;

public class GetMoney : MonoBehaviour {

	public GUIText moneyText;
	public TextMesh moneyLabel;
	
	void OnEnable() {
		// A GUIText on the same object is used when none was assigned.
		if(guiText && !moneyText)
			moneyText = guiText;
		UpdateMoney();
	}
	
	public void UpdateMoney() {
		if(moneyText) {
			// "0,000" pads with zeros, so only values from 1000 up use it; 1500 shows "1,500" and
			// 999 stays "999".
			if(PlayerManager.GetMoney() >= 1000)
				moneyText.text = PlayerManager.GetMoney().ToString("0,000");
			else
				moneyText.text = PlayerManager.GetMoney().ToString();
		}
		else {
			if(PlayerManager.GetMoney() >= 1000)
				moneyLabel.text = PlayerManager.GetMoney().ToString("0,000");
			else
				moneyLabel.text = PlayerManager.GetMoney().ToString();
		}
	}
}
