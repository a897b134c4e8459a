using UnityEngine;

/// <summary>
/// The minibus's engine sound: it plays while sound effects are on, its pitch rising with the
/// car's speed toward its top speed.
/// </summary>
public class SoundController : MonoBehaviour {

	public SimpleCarController car;
	public AudioSource engine;
	public float minPitch = 0.8f;
	public float maxPitch = 1.6f;

	void OnEnable() {
		if(GameManager.IsSoundFxActive()) {
			engine.Play();
		}
	}

	void OnDisable() {
		engine.Stop();
	}

	void Update() {
		engine.pitch = Mathf.Lerp(minPitch, maxPitch, car.velocity / car.topSpeed);
	}
}
