/*
 * One-shot trigger: each enable selects button control, refreshes control textures, then
 * deactivates itself for reuse.
 */
using UnityEngine;

public class SetButton : MonoBehaviour {
	public SelectedControlType controlTypeController;

	void OnEnable () {
		GameManager.SetControlMode(GameManager.ControlMode.cButton);
		controlTypeController.ChangeControlSettingTextures();
		gameObject.SetActive(false);
	}
}
