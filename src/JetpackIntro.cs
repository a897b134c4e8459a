using UnityEngine;
using System.Collections;

/// <summary>
/// Animates the jetpacks in and out. Each enable snaps the object to its Awake position, shifts it
/// 20 units along its local x axis, then tweens it back over time seconds. After killJetpacks,
/// Update starts one outward move by the same offset and deactivates the object once killTime
/// seconds have passed.
/// </summary>
public class JetpackIntro : MonoBehaviour {

	public float time;
	public float delay;
	public float killTime;
	
	private Vector3 targetPosition;
	private Vector3 disorientation = new Vector3(20,0,0);
	private bool isNotAnimated = true;
	
	private float killedTime;
	private bool killed;
	
	void Awake() {
		
		targetPosition = transform.position;
	}
	
	
	void OnEnable() {

		restartJetpacks();
		jetPackPreparations();
		jetPackIntroAnimation();
		
	}
	
	void Update() {
		if(killed) {
		
			if(isNotAnimated) {
				jetPackEndAnimation();
				isNotAnimated = false;
			}
			
			// OnEnable does not clear killed, so enabling the object again before
			// resurrectJetpacks runs the exit straight away.
			if(Time.time - killedTime > killTime) {
				isNotAnimated = true;
				gameObject.SetActive(false);
			}
			
		}
	}
	
	void restartJetpacks() {

		//bring jetpack in targetposition
		transform.position = targetPosition;
	}
	
	void jetPackPreparations() {
		
		//disorient jetpack
		transform.Translate(disorientation);
		
	}
	
	void jetPackIntroAnimation() {
		
		Hashtable hash = new Hashtable();
        hash.Add("time", time);
        hash.Add("delay", delay);
        hash.Add("position", targetPosition);
        iTween.MoveTo(gameObject, hash);
	}
	
	public void killJetpacks() {
		killed = true;
		killedTime = Time.time;
	}
	
	public void resurrectJetpacks() {
		killed = false;
	}
	
	void jetPackEndAnimation() {
		
		Hashtable hash = new Hashtable();
        hash.Add("time", killTime);
        hash.Add("delay", delay);
        hash.Add("amount", disorientation);
        hash.Add("easetype", "linear");
        iTween.MoveBy(gameObject, hash);
	}
}
