using UnityEngine;

/// <summary>
/// The looping tyre-skid sound. Play and Stop come every frame, so each acts only on a change.
/// </summary>
public class SkidSoundController : MonoBehaviour {

	public AudioSource skid;

	public void Play() {
		if(!skid.isPlaying) {
			skid.Play();
		}
	}

	public void Stop() {
		if(skid.isPlaying) {
			skid.Stop();
		}
	}
}
