using UnityEngine;

/// <summary>
/// Each release of a press lowers the gyroscope sensitivity by 1, but only while in gyroscope mode.
/// </summary>
public class DecreaseGyro : MonoBehaviour {

	private SpriteRenderer sRenderer;
	public Sprite normalTexture;
	public Sprite onPressTexture;
	
	void Awake(){
		sRenderer = GetComponent<SpriteRenderer>();
		normalTexture = sRenderer.sprite;
	}
	
	void OnEnable(){
		sRenderer.sprite = normalTexture;
	}
	
	void OnPress(bool isDown){
		bool isGyroScope = GameManager.GetControlMode() == GameManager.ControlMode.cGyroscope;
		if(isGyroScope){
			if(isDown){
				sRenderer.sprite = onPressTexture;
			}
			else{
				GameManager.SetGyroscopeSensitivity(GameManager.GetGyroscopeSensitivity() - 1);
				sRenderer.sprite = normalTexture;
			}
		}
	}
}
