/*
 * Reads the control mode from GameManager each time the object is enabled and restyles the
 * settings panel to match. Touch and gyro each have a selection marker, an icon, labels, two
 * button sprites and a pair of sensitivity scripts, and every one of these is set in both
 * branches. Every single-reference field and the first two slots of each sprite array are
 * dereferenced, so they must be assigned in the inspector.
 */
using UnityEngine;

public class SelectedControlType : MonoBehaviour
{
	
	public SpriteRenderer touchButtonSelected;
	public SpriteRenderer gyroButtonSelected;

	public SpriteRenderer touchSpriteRenderer;
	public SpriteRenderer gyroSpriteRenderer;

	public UILabel[] touchTexts;
	public UILabel[] gyroTexts;

	public SpriteRenderer[] touchTextures;
	public DecreaseTouch touchDecScript;
	public IncreaseTouch touchIncScript;

	public SpriteRenderer[] gyroTextures;
	public DecreaseGyro gyroDecScript;
	public IncreaseGyroSens gyroIncScript;


	public Sprite[] activeButtonTextures;
	public Sprite deactiveButtonTexture;

	/// <summary>
	/// Refreshes on every enable, so the panel matches a mode that changed while it was hidden.
	/// </summary>
	void OnEnable ()
	{
		ChangeControlSettingTextures();
	}

	/// <summary>
	/// Highlights the active control mode and fades the other to 25% alpha, enabling only the
	/// active mode's sensitivity buttons.
	/// </summary>
	public void ChangeControlSettingTextures ()
	{

		// Any mode other than cButton, not just a gyro value, takes the else branch and shows gyro
		// as active.
		if (GameManager.GetControlMode() == GameManager.ControlMode.cButton) {
			touchButtonSelected.enabled = true;
			gyroButtonSelected.enabled = false;

			// Each texture array needs at least two entries and activeButtonTextures supplies the
			// pair in order.
			touchTextures[0].sprite = activeButtonTextures[0];
			touchTextures[1].sprite = activeButtonTextures[1];
			gyroTextures[0].sprite = deactiveButtonTexture;
			gyroTextures[1].sprite = deactiveButtonTexture;

			// Each branch sets all four sensitivity scripts, so switching modes never leaves both
			// pairs enabled.
			touchDecScript.enabled = true;
			touchIncScript.enabled = true;
			gyroDecScript.enabled = false;
			gyroIncScript.enabled = false;

			// Color is a struct, so it is copied, changed and reassigned for the alpha change to
			// take effect.
			Color colorHolder = touchSpriteRenderer.color;
			colorHolder.a = 1f;
			touchSpriteRenderer.color = colorHolder;
			colorHolder = gyroSpriteRenderer.color;
			colorHolder.a = 0.25f;
			gyroSpriteRenderer.color = colorHolder;
			


			// The label arrays may be empty; the loops then change nothing.
			foreach (UILabel touchText in touchTexts) {
				colorHolder = touchText.color;
				colorHolder.a = 1f;
				touchText.color = colorHolder;
			}

			foreach (UILabel gyroText in gyroTexts) {
				colorHolder = gyroText.color;
				colorHolder.a = 0.25f;
				gyroText.color = colorHolder;
			}

		} else {

			// Mirrors the touch branch with the roles swapped, using the same two active sprites
			// and the same alphas of 1 and 0.25.
			touchButtonSelected.enabled = false;
			gyroButtonSelected.enabled = true;

			gyroTextures[0].sprite = activeButtonTextures[0];
			gyroTextures[1].sprite = activeButtonTextures[1];
			touchTextures[0].sprite = deactiveButtonTexture;
			touchTextures[1].sprite = deactiveButtonTexture;
			
			touchDecScript.enabled = false;
			touchIncScript.enabled = false;
			gyroDecScript.enabled = true;
			gyroIncScript.enabled = true;
			
			Color colorHolder = touchSpriteRenderer.color;
			colorHolder.a = 0.25f;
			touchSpriteRenderer.color = colorHolder;
			colorHolder = gyroSpriteRenderer.color;
			colorHolder.a = 1f;
			gyroSpriteRenderer.color = colorHolder;
			
			
			foreach (UILabel touchText in touchTexts) {
				colorHolder = touchText.color;
				colorHolder.a = 0.25f;
				touchText.color = colorHolder;
			}
			
			foreach (UILabel gyroText in gyroTexts) {
				colorHolder = gyroText.color;
				colorHolder.a = 1f;
				gyroText.color = colorHolder;
			}
		}

	}

}
