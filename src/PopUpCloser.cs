/*
 * Hides popUp while this object is active and shows it again when disabled.
 */
using UnityEngine;

public class PopUpCloser : MonoBehaviour {

	public GameObject popUp;

	void OnEnable ()
	{
		this.popUp.SetActive (false);
	}

	void OnDisable ()
	{
		this.popUp.SetActive (true);
	}
}
