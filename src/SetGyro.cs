/*
 * One-shot trigger: each enable selects gyroscope control, refreshes control textures, then
 * deactivates itself for reuse.
 */
using UnityEngine;

public class SetGyro : MonoBehaviour {
	public SelectedControlType controlTypeController;

	void OnEnable () {
		GameManager.SetControlMode(GameManager.ControlMode.cGyroscope);
		controlTypeController.ChangeControlSettingTextures();
		gameObject.SetActive(false);
	}
}
