/*
 * Shows the gyroscope sensitivity as a rounded integer, rechecking every frame and rewriting the
 * label only when the rounded value changes; both 3.6 and 4.4 show as 4.
 */
using UnityEngine;

public class GetGyroSensitivity : MonoBehaviour {

	private int sense;
	
	public UILabel gyroSensitivityLabel;
	
	void OnEnable(){
		sense = Mathf.RoundToInt(GameManager.GetGyroscopeSensitivity());
		gyroSensitivityLabel.text = sense.ToString();
	}
	
	void Update(){
		
		int tempSense = Mathf.RoundToInt(GameManager.GetGyroscopeSensitivity());
		if(sense != tempSense){
			sense = tempSense;
			gyroSensitivityLabel.text = sense.ToString();
		}
	}
}
