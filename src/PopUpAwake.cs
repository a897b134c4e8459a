/*
 * Tells the SwipeActivator when this popup opens or closes, and pins the popup's position every
 * frame.
 */
using UnityEngine;

public class PopUpAwake : MonoBehaviour
{
	public SwipeActivator swipe;

	void OnEnable ()
	{
		swipe.PopUpOpened();
	}

	void Update ()
	{
		// Resets the position to (0.5, 0.5, 0) on every frame, which undoes any movement from
		// elsewhere.
		transform.position = new Vector3(0.5f, 0.5f, 0.0f);
	}

	void OnDisable ()
	{
		swipe.PopUpClosed();
	}
}
