using UnityEngine;


public class driver1Cost : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// "0,000" pads to at least four digits, so 500 shows as "0,500" and 12500 as "12,500".
		guiText.text = PlayerManager.GetDriver1Cost().ToString("0,000");
	}
}
