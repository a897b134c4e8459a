/*
 * After a short wait from enabling, it pulses the background's alpha between 0.25 and 0.5 once per
 * second.
 */
using UnityEngine;

public class SelfAlphaAnim : MonoBehaviour
{

	public SpriteRenderer backgroundRenderer;
	private float startTime;
	/// <summary>
	/// Half of pi, about 1.57 seconds before the pulse starts; the same value is subtracted inside
	/// the sine as a phase shift.
	/// </summary>
	float delay = 0.5f * 3.1415926f;

	void OnEnable ()
	{
		startTime = Time.time;
	}

	void Update ()
	{
		float timeDif = Time.time - startTime;
		if (Time.time - startTime > delay) {
			Color opacity = backgroundRenderer.color;
			// The value is 0.375 ± 0.125 and the period is 2π/(2π) = 1 second; the alpha holds its
			// earlier value until the delay has passed.
			opacity.a = 0.375f + 0.125f * Mathf.Sin(timeDif * 2f * 3.1415926f - delay);
			backgroundRenderer.color = opacity;
		}
	}
}
