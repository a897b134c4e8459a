/*
 * Plays the garage intro each time the menu is enabled: the vehicle slides in sideways and the
 * character drops in from above, and then the start button appears. Awake records the resting
 * positions and the offset start points once, so every later enable replays from the same spots.
 * OnEnable also sets up the footer menu and keeps one avatar collider off for the first second.
 */
using UnityEngine;
using System.Collections;

public class GarageMenuIntro : MonoBehaviour {
	
	public GameObject vehicle;
	public GameObject usta;
	public GameObject gameStartButton;
	
	private Vector3 posTargetVehicle;
	private Vector3 posCurrentVehicle;
	private Vector3 posTargetUsta;
	private Vector3 posCurrentUsta;
	
	private float animTime = 0.4f;
	private float animDelay = 0.5f;
	
	public FooterScript footerScript;
	public GameObject footerMenuToActivate;
	
	public Collider avatarDriverCollider;
	public Collider avatarTabelaCollider;
	
	void Awake () 
	{
		posTargetVehicle = vehicle.transform.localPosition;
		// Subtracting Vector3.left starts the vehicle 20 units to the right of its resting spot.
		posCurrentVehicle = posTargetVehicle - Vector3.left*20;
		
		posTargetUsta = usta.transform.localPosition;
		posCurrentUsta = posTargetUsta - Vector3.up*15;
	}
	
	void OnEnable()
	{
		avatarTabelaCollider.enabled = false;
		Invoke("_EnableTabelaCollider",1f);
		
		footerScript.ActivateFooterMenu(2);
		footerScript.ActivateFooterMenuGarageSize();
		
		_PrepForAnim();
		
		StartCoroutine(_AnimVehicle());
		StartCoroutine(_AnimUsta());
	}
	
	private void _PrepForAnim()
	{
		vehicle.transform.localPosition = posCurrentVehicle;
		usta.transform.localPosition = posCurrentUsta;
		
		gameStartButton.SetActive(false);
	}
	
	private void _EnableTabelaCollider()
	{
		avatarTabelaCollider.enabled = true;
	}
	
	IEnumerator _AnimVehicle()
	{
		yield return new WaitForSeconds(animDelay);
		
		float animCur = 0;
		// Progress follows real frame time while each step waits 0.01 s, so the slide lasts about
		// 0.4 s after the 0.5 s delay. The last step can push the ratio past 1, which Lerp clamps.
		while(animCur <= animTime)
		{
			animCur += Time.deltaTime;
			vehicle.transform.localPosition = Vector3.Lerp(posCurrentVehicle, posTargetVehicle, animCur / animTime);
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	IEnumerator _AnimUsta()
	{
		yield return new WaitForSeconds(animDelay+0.2f);
		
		float animCur = 0;
		while(animCur <= animTime)
		{
			animCur += Time.deltaTime;
			usta.transform.localPosition = Vector3.Lerp(posCurrentUsta, posTargetUsta, animCur / animTime);  
			yield return new WaitForSeconds(0.01f);
		}
		// The start button appears only after the character lands, about 1.1 s after enabling.
		gameStartButton.SetActive(true);
	}
	
}
