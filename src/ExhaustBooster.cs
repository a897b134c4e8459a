using UnityEngine;

/// <summary>
/// Exhaust flame at a gear change: the minibus switches it on, and it switches itself off after
/// effectTime seconds.
/// </summary>
public class ExhaustBooster : MonoBehaviour {

	public float effectTime = 0.5f;

	void OnEnable() {
		Invoke("_EndEffect", effectTime);
	}

	void _EndEffect() {
		gameObject.SetActive(false);
	}
}
