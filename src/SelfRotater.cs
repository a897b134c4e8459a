/*
 * After delay seconds from enabling, it keeps turning this object about Y by easing toward a
 * target angle that advances each frame.
 */
using UnityEngine;

public class SelfRotater : MonoBehaviour
{

	public float delay;
	public float angularVelocity;
	private Vector3 rotateVector;
	private float startingTime;

	void Start ()
	{	
		rotateVector = new Vector3(0, 0, 0);
	}

	void OnEnable ()
	{
		startingTime = Time.time;
		// Resets the target angle on each enable so the spin starts from 0 again.
		rotateVector.Set(0f, 0f, 0f);
	}

	void Update ()
	{
		if (Time.time - startingTime > delay) {
			iTween.RotateUpdate(gameObject, rotateVector, Time.deltaTime);
			// Adds angularVelocity once per frame, not scaled by time, and wraps the angle back
			// below 360 so it stays bounded.
			rotateVector.y += angularVelocity;
			if (rotateVector.y > 360f) {
				rotateVector.y -= 360f;
			}
		}
	}
}
