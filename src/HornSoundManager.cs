/*
 * Plays the selected horn clip as a one-shot through a shared audio source when sound effects are
 * on. The call without a parameter re-reads the selection first, and an index of -1 means no horn
 * and plays nothing.
 */
using UnityEngine;

public class HornSoundManager : MonoBehaviour {
	
	public static HornSoundManager instance;
	
	public AudioClip[] hornSounds;
	
	public AudioSource hornSoundsPlayer;
	
	int selectedHornIndex;
	
	
	void Awake () 
	{
		instance = this;
	}
	
	void Start()
	{
		selectedHornIndex = GameManager.getSelectedHorn();
	}

	public static void PlayHornSound()
	{
		instance.selectedHornIndex = GameManager.getSelectedHorn();
		instance._PlayHornSound(instance.selectedHornIndex);
	}
	
	public static void PlayHornSound(int index)
	{
		instance._PlayHornSound(index);
	}
	
	private void _PlayHornSound(int index)
	{
		if(GameManager.IsSoundFxActive() && index != -1)
		{
			hornSoundsPlayer.PlayOneShot(hornSounds[index]);
		}
	}
}
