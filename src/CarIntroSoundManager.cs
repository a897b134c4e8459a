/*
 * Plays clips[index] once on the attached audio source when sound effects are enabled.
 */
using UnityEngine;

public class CarIntroSoundManager : MonoBehaviour
{
	public AudioClip[] clips;
	int indexCur = 0;
	public void _PlayAudio(int index)
	{
		if (GameManager.IsSoundFxActive())
		{
			audio.PlayOneShot(clips[index]);
		}
	}
}
