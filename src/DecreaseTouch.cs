using UnityEngine;

/// <summary>
/// Each release of a press lowers the touch sensitivity by 1, but only while in touch mode.
/// </summary>
public class DecreaseTouch : MonoBehaviour {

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
		bool isTouchMode = GameManager.GetControlMode() == GameManager.ControlMode.cButton;
		if(isTouchMode){
			if(isDown){
				sRenderer.sprite = onPressTexture;
			}
			else{
				GameManager.SetTouchSensitivity(GameManager.GetTouchSensitivity() - 1);
				sRenderer.sprite = normalTexture;
			}
		}
	}
}
