/*
 * On press down, activates the target object and plays the optional audio source; a release does
 * nothing.
 */
using UnityEngine;

public class ButtonTriggerScriptAvatar : MonoBehaviour
{
	public GameObject TriggerObject;
	public AudioSource audio;

	void OnPress(bool isDown)
	{
		if (isDown)
		{
			TriggerObject.SetActive(true);
			if (audio)
				audio.Play();
		}
	}
}
