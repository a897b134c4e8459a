using UnityEngine;
using System.Collections;

/// <summary>
/// The driver avatar: SelectAnim slides it by selectedOffset from where it rests, DeselectAnim
/// slides it back, each over time seconds.
/// </summary>
public class DriverAvatarAnim : MonoBehaviour {

	public Vector3 selectedOffset;
	public float time = 0.3f;
	private Vector3 restPosition;

	void Awake() {
		restPosition = transform.localPosition;
	}

	public void SelectAnim() {
		MoveTo(restPosition + selectedOffset);
	}

	public void DeselectAnim() {
		MoveTo(restPosition);
	}

	void MoveTo(Vector3 position) {
		Hashtable hash = new Hashtable();
		hash.Add("time", time);
		hash.Add("position", position);
		hash.Add("islocal", true);
		iTween.MoveTo(gameObject, hash);
	}
}
