/*
 * Switches garage categories by playing sound clip 0, activating one object and deactivating each
 * listed object, whether reached by a click or by Trigger.
 */
using UnityEngine;

public class ButtonTriggerGarageCategoryScript : MonoBehaviour
{
	public CarIntroSoundManager soundManager;
	public GameObject ObjectToEnable;
	public GameObject[] ObjectToDisable;

	public void Trigger()
	{
		OnClick();
	}
	
	void OnClick()
	{
		soundManager._PlayAudio(0);

		ObjectToEnable.SetActive(true);
		foreach (GameObject g in ObjectToDisable)
		{
			g.SetActive(false);
		}
	}
}
