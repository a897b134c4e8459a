/*
 * Each time the object is enabled, it jumps 20 units up and slides back over 0.2 s to the position
 * recorded in Awake.
 */
using UnityEngine;
using System.Collections;

public class GarageTween : MonoBehaviour {
	
	private Vector3 posOriginal;
	private Vector3 posCurrent;
	
	private float timeCurrent;
	private float timeTotal = 0.2f;
	private float timeInterval = 0.01f;
	
	void Awake () 
	{
		posOriginal = transform.localPosition;
	}
	
	void OnEnable()
	{
		PrepTween();
	}
	
	private void PrepTween()
	{
		transform.localPosition +=  new Vector3(0,20,0);
		posCurrent = transform.localPosition;
		
		StartCoroutine(TweenPosToOriginal());
	}
	
	IEnumerator TweenPosToOriginal()
	{
		timeCurrent = 0;
		while(timeCurrent < timeTotal)
		{
			// Advances in fixed steps of 0.01 rather than real time, so the slide takes 20 steps,
			// each after a wait of at least 0.01 s.
			timeCurrent += timeInterval;
			transform.localPosition = Vector3.Lerp(posCurrent, posOriginal, timeCurrent / timeTotal);
			
			yield return new WaitForSeconds(timeInterval);
		}
	}

}
