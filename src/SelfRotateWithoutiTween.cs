/*
 * Spins the object about its local y axis at ten times angularVelocity degrees per second,
 * wrapping the angle past 360.
 */
using UnityEngine;

public class SelfRotateWithoutiTween : MonoBehaviour {

	public float angularVelocity;
	float totalAngle;

	void Update ()
	{
		this.transform.localRotation = Quaternion.Euler( Vector3.up * this.totalAngle );
		this.totalAngle += angularVelocity * Time.deltaTime * 10f;
		
		if ( this.totalAngle > 360f) {
			this.totalAngle -= 360f;
		}
	}
}
