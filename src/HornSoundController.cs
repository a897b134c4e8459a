using UnityEngine;

/// <summary>
/// The horn of a car or a bus the minibus just passed close by, played through the static Play
/// while sound effects are on.
/// </summary>
public class HornSoundController : MonoBehaviour {

	public AudioSource carHorn;
	public AudioSource otobusHorn;
	private static HornSoundController instance;

	void OnEnable() {
		instance = this;
	}

	public static void Play(bool isOtobus) {
		if(GameManager.IsSoundFxActive()) {
			AudioSource horn = isOtobus ? instance.otobusHorn : instance.carHorn;
			horn.PlayOneShot(horn.clip);
		}
	}
}
