/*
 * Moves and shrinks its object from its starting pose to finalYPosition and a uniform
 * finalScaleFactor, using a coroutine started in Start, then removes itself. Each pass waits 0.01
 * s, but the progress step grows by 0.001 per pass, so the motion speeds up. The loop stops once
 * animTime passes animDuration, and the final pose is then set exactly.
 */
using UnityEngine;
using System.Collections;

public class LogoAnimation : MonoBehaviour {
	float animStart;
	float animDuration = 0.5f;
	public float finalYPosition;
	public float finalScaleFactor = 0.5f;
	
	Vector3 finalPos;
	Vector3 originalPos; 
	Vector3 finalScale;
	Vector3 originalScale;

	float animationStep = 0.01f;

	// Use this for initialization
	void Start () {
		originalScale = transform.localScale;
		originalPos = transform.localPosition;
		
		// The z scale is kept; only x and y shrink to finalScaleFactor.
		finalScale = new Vector3(finalScaleFactor,finalScaleFactor,originalScale.z);
		finalPos = new Vector3(originalPos.x,finalYPosition,originalPos.z);

		StartCoroutine(_LogoTweenPos());
	}
	
	void OnEnable()
	{
		animStart = Time.time;
	}
	
	IEnumerator _LogoTweenPos()
	{
		float animTime = 0.0f;
		
		while(animTime <= animDuration)
		{
			transform.localScale = Vector3.Lerp(originalScale, finalScale, animTime / animDuration);
			transform.localPosition = Vector3.Lerp(originalPos, finalPos, animTime / animDuration);

			// Example: steps of 0.010, 0.011, 0.012 and so on add up past 0.5 after 24 passes
			// (about 0.516), so about 24 in-between poses are set before the final snap.
			animTime+=animationStep;
			animationStep+=0.001f;

			yield return new WaitForSeconds(0.01f);
		}
        
        transform.localScale = finalScale;
		transform.localPosition = finalPos;

        // Removing the component means the animation runs once per object.
        Destroy(this);
	}

	void AUpdate()
	{
		float duration = Time.time - animStart;
		if(duration < animDuration)
		{
			transform.localScale = Vector3.Lerp(originalScale, finalScale, Time.deltaTime);
		}
		else
		{
			Vector3 difPos = transform.localPosition;
			difPos.y = finalYPosition;
			transform.localPosition = difPos;
			transform.localScale = finalScale;

          	Destroy(this);
		}
	}
}
