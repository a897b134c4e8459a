using UnityEngine;

/// <summary>
/// The looping scrape against a road border or another car, while sound effects are on. Play and
/// Stop come every physics step, so each acts only on a change.
/// </summary>
public class FrictionSoundController : MonoBehaviour {

	public AudioSource friction;

	public void Play() {
		if(GameManager.IsSoundFxActive() && !friction.isPlaying) {
			friction.Play();
		}
	}

	public void Stop() {
		if(friction.isPlaying) {
			friction.Stop();
		}
	}
}
