using UnityEngine;

/// <summary>
/// Idle shake of a locked item's logo: a small wobble about z around its starting turn.
/// </summary>
public class SelfShake : MonoBehaviour {

	public float angle = 5f;
	public float speed = 20f;
	private Quaternion startRotation;

	void Awake() {
		startRotation = transform.localRotation;
	}

	void Update() {
		transform.localRotation = startRotation * Quaternion.Euler(0f, 0f, angle * Mathf.Sin(Time.time * speed));
	}
}
