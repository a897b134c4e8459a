/*
 * Loads scene index 3 whenever this object is enabled.
 */
using UnityEngine;

public class RestartGame : MonoBehaviour {
	public int scene = 1;

	void OnEnable () {
        Application.LoadLevel(3);
	}
}
