/*
 * Controls the main menu. Start and resurrectMenu activate footer menu 0; killMenu records the
 * kill, removes the intro cars and deactivates the menu object; isNotKilled reports the flag for
 * other scripts to poll.
 */
using UnityEngine;

public class MenuScript : MonoBehaviour {
	
	public float delay;
	public float time;
	public float killTime;
	public GameObject footerMenu;
	public FooterScript footerScript;
	public CarIntro carIntro;
	bool killed;
	float killedTime;
	bool isNotAnimated = true;
	public MenuSounds menuSound;

	void OnEnable(){
		// Forces a garbage collection every time the menu is enabled.
		System.GC.Collect();
	}
	
	// Use this for initialization
	void Start () {
		footerScript.ActivateFooterMenu(0);
		float startingTime = time+delay;
		
		
	}
	
	public void killMenu(){
		killed = true;
		killedTime = Time.time;
		carIntro.KillCars();
		// Deactivating the object means OnEnable, and its collection, runs again when it is shown.
		gameObject.SetActive(false);
	}
	
	public void resurrectMenu(){
		killed = false;

        footerScript.ActivateFooterMenu(0);
	}
	
	public bool isNotKilled(){
		return !killed;	
	}
}
