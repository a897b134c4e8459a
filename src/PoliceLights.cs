/*
 * Alternates two lights: red for the first half of each 0.4-second cycle, blue for the second,
 * restarting the cycle whenever enabled.
 */
using UnityEngine;

public class PoliceLights : MonoBehaviour {

	// Animation for police
	private float startTime;
	public GameObject red, blue;
	private float animDuration = .4f;

	void OnEnable ()
	{
		this.startTime = Time.time;
		this.blue.SetActive(false);
		this.red.SetActive(false);
	}

	void Update ()
	{
		float currTime = Time.time - this.startTime;
		if (currTime < (this.animDuration * .5f)) {
			this.red.SetActive (true);
			this.blue.SetActive (false);
		} else if (currTime < this.animDuration) {
			this.red.SetActive (false);
			this.blue.SetActive (true);
		} else {
			// Restarts the cycle; both lights keep their current state for this frame.
			this.startTime = Time.time;
		}
	}

}
