/*
 * A button that switches the controls to gyroscope mode, plays the click sound when sound effects
 * are on, and sets the gyroscope and button icons.
 */
using UnityEngine;

public class GyroscopeController : ButtonControlGUI {
	
	public new SpriteRenderer renderer;
	
	public SpriteRenderer gyroscopeIcon;
	public Sprite gyroscopeTexture;
	
	public SpriteRenderer buttonIcon;
	public Sprite buttonTexture;
	
	/// <summary>
	/// Runs the base setup first, then overrides the sprite and the hover sprite according to the
	/// current control mode.
	/// </summary>
	public override void ButtonProperties() {
		base.ButtonProperties();
		// The pressed look shows while tilt is the control mode.
		if (GameManager.GetControlMode() == GameManager.ControlMode.cGyroscope) {
			renderer.sprite = onPressTexture;
			hoverTexture = onPressTexture;
		} else {
			renderer.sprite = normalTexture;
			hoverTexture = normalTexture;
		}
	}
	
	public override void trigger() {
		GameManager.SetControlMode(GameManager.ControlMode.cGyroscope);
		if (GameManager.IsSoundFxActive() && buttonSound) {
			buttonSound.Play();	
		}
		
		gyroscopeIcon.sprite = gyroscopeTexture;	
		buttonIcon.sprite = buttonTexture;
	}
}
