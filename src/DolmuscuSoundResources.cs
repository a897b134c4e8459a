using UnityEngine;

/// <summary>
/// The minibus driver's voice lines while vocals are on: a line at a near miss, and at a crash one
/// for an empty minibus or one for a minibus with passengers, each picked at random.
/// </summary>
public class DolmuscuSoundResources : MonoBehaviour {

	public AudioSource voice;
	public AudioClip[] nearMissClips;
	public AudioClip[] crashClips;
	public AudioClip[] crashWithPassengersClips;

	public void Play(bool isCrash, bool hasPassengers) {
		if(!GameManager.IsVocalsActive()) {
			return;
		}
		AudioClip[] clips = !isCrash ? nearMissClips : hasPassengers ? crashWithPassengersClips : crashClips;
		voice.PlayOneShot(clips[Random.Range(0, clips.Length)]);
	}
}
