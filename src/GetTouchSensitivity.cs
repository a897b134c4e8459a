/*
 * Shows the touch sensitivity as a rounded integer, polling every frame and rewriting the label
 * only when the rounded value changes, so 6.7 shows as 7.
 */
using UnityEngine;

public class GetTouchSensitivity : MonoBehaviour {

	private int sense;
	
	public UILabel touchSensitivityLabel;
	
	void OnEnable(){
		sense = Mathf.RoundToInt(GameManager.GetTouchSensitivity());
		touchSensitivityLabel.text = sense.ToString();
	}
	
	void Update(){
		
		int tempSense = Mathf.RoundToInt(GameManager.GetTouchSensitivity());
		if(sense != tempSense){
			sense = tempSense;
			touchSensitivityLabel.text = sense.ToString();
		}
	}
}
