/*
 * Shows the cost of missile id on a label at Start, formatted with "0,000", so 1500 reads "1,500"
 * where a comma groups digits.
 */
using UnityEngine;

public class MissileCost : MonoBehaviour {

	public int id;
	public UILabel jetpackCostLabel;

	// Use this for initialization
	void Start () {
		jetpackCostLabel.text = PlayerManager.GetMissileCost(id).ToString("0,000");
	}

}
