/*
 * Places this object at the local offset listed for the selected dolmus.
 */
using UnityEngine;

public class TrailSetter : MonoBehaviour {

	public DolmusSelection dolmusSelector;
	public Vector3[] position;

	void Awake () {
		transform.localPosition = position[dolmusSelector.selectedDolmus];
	}
}
