using UnityEngine;

/// <summary>
/// Tree rotater.
/// 
/// Rotates tree randomly at the start in the game.
/// </summary>
public class TreeRotater : MonoBehaviour {

	void Start () {
		// A random yaw from 0 to 360 degrees, set once per tree.
		transform.Rotate(Vector3.up, Random.Range(0f,360f));
	}
}
