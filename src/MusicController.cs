using UnityEngine;

/// <summary>
/// The race music: it plays from the start while music is on; EndMusic stops it.
/// </summary>
public class MusicController : MonoBehaviour {

	public AudioSource music;

	void Start() {
		if(GameManager.IsMusicActive()) {
			music.Play();
		}
	}

	public void EndMusic() {
		music.Stop();
	}
}
