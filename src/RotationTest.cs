/*
 * Spins and moves this object every frame by the configured vectors.
 */
using UnityEngine;

public class RotationTest : MonoBehaviour
{
	public Vector3 rotationUpdate;
	public Vector3 positionUpdate;
	public float timeMultiplier = 10;

	void Start ()
	{	
	
	}

	void Update ()
	{
		transform.Rotate(rotationUpdate * Time.deltaTime * timeMultiplier);
		// The position step is not scaled by Time.deltaTime, so it is added once per frame rather
		// than per second.
		transform.position += positionUpdate;
	}
}
