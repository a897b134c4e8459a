/*
 * Raises the gyroscope sensitivity by one for each press and release, but only while gyroscope
 * mode is active. Pressing shows the pressed sprite; releasing applies the step and restores the
 * normal sprite.
 */
using UnityEngine;

public class IncreaseGyroSens : MonoBehaviour {

	private SpriteRenderer sRenderer;
	public Sprite normalTexture;
	public Sprite onPressTexture;
	
	void Awake(){
		sRenderer = GetComponent<SpriteRenderer>();
		// The normal sprite set in the inspector is replaced by whatever the renderer shows at
		// Awake.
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
				GameManager.SetGyroscopeSensitivity(GameManager.GetGyroscopeSensitivity() + 1);
				sRenderer.sprite = normalTexture;
			}
		}
	}
}
