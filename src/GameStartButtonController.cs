/*
 * Keeps the start button in step with the selected missile, polling GameManager every frame.
 * Enabling greys the label and resets the cached id, so the next Update that sees a selection
 * other than -1 turns the button green, enables the live ButtonControlGUI and hides the jet pack
 * text. Disabling swaps back to the grey sprite and the disabled script.
 */
using UnityEngine;

public class GameStartButtonController : MonoBehaviour {

	public GUIText		 				buttonText;
	public SpriteRenderer				buttonSpriteRenderer;
	public ButtonControlGUI				buttonScript;
	public ButtonControlGUI				disabledButtonScript;
	public GUIText						jetPackText;
	
	public Sprite						greenButtonTexture;
	public Sprite						greyButtonTexture;
	
	private int selectedMissileId;
	
	void OnEnable(){
		selectedMissileId = -1;
		buttonText.material.color = Color.grey;
	}
	
	void Update () {
	
		if(selectedMissileId != GameManager.getSelectedMissile()){
		
			selectedMissileId = GameManager.getSelectedMissile();
			buttonText.material.color = Color.white;
			buttonSpriteRenderer.sprite = greenButtonTexture;
			buttonScript.enabled = true;
			disabledButtonScript.enabled = false;
			jetPackText.gameObject.SetActive(false);
			buttonScript.ChangeStandardTexture(greenButtonTexture);
		}
		else if(jetPackText.gameObject.activeSelf){
			disabledButtonScript.enabled = false;
		}
	}
	
	void OnDisable(){
		buttonScript.enabled = false;
		disabledButtonScript.enabled = true;
		buttonSpriteRenderer.sprite = greyButtonTexture;
	}
	
}
