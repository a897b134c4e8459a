using UnityEngine;

/// <summary>
/// The police car standing by the cones: crashed once the minibus hits it, until it is shown again.
/// </summary>
public class EdsPoliceVehicle : MonoBehaviour {

	public bool crashed;

	void OnEnable() {
		crashed = false;
	}

	void OnCollisionEnter(Collision collision) {
		if(collision.transform.GetComponent<SimpleCarController>() != null) {
			crashed = true;
		}
	}
}
