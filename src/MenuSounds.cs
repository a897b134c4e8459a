using UnityEngine;

/// <summary>
/// The menu's sound bank: _Play plays the clip of the given track on this object's AudioSource.
/// </summary>
public class MenuSounds : MonoBehaviour {

	public AudioClip[] clips;
	private static MenuSounds instance;

	void Awake() {
		instance = this;
	}

	public static void _Play(int id) {
		instance.audio.PlayOneShot(instance.clips[id]);
	}
}
