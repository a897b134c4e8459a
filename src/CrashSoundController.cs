using UnityEngine;

/// <summary>
/// The crash sound, played from anywhere through the static Play while sound effects are on.
/// </summary>
public class CrashSoundController : MonoBehaviour {

	private static AudioSource crash;

	void OnEnable() {
		crash = audio;
	}

	public static void Play() {
		if(GameManager.IsSoundFxActive()) {
			crash.PlayOneShot(crash.clip);
		}
	}
}
