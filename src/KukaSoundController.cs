using UnityEngine;

/// <summary>
/// The sound of hitting a traffic cone (kuka), played from anywhere through the static Play while
/// sound effects are on.
/// </summary>
public class KukaSoundController : MonoBehaviour {

	private static AudioSource kuka;

	void OnEnable() {
		kuka = audio;
	}

	public static void Play() {
		if(GameManager.IsSoundFxActive()) {
			kuka.PlayOneShot(kuka.clip);
		}
	}
}
