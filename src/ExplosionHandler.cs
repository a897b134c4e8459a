using UnityEngine;

/// <summary>
/// The crash explosion: shown where the minibus hit, hidden again when the car is reset.
/// </summary>
public class ExplosionHandler : MonoBehaviour {

	public GameObject explosion;

	public void ActiveExplosion(Vector3 point, Transform other, Transform self) {
		explosion.transform.position = point;
		explosion.SetActive(true);
	}

	public void FinishExplosion() {
		explosion.SetActive(false);
	}
}
