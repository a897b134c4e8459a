/*
 * Runs the slide-in intro and the slide-out exit of a menu made of four objects. Awake records
 * their resting positions; each enable snaps them back there, pushes them off by fixed offsets,
 * and tweens them home in staggered thirds of time with optional sounds. killMenu sets a flag that
 * Update turns into one exit animation, then deactivates the object after killTime seconds;
 * resurrectMenu clears the flag.
 */
using UnityEngine;
using System.Collections;

public class MissileSelectionMenu : MonoBehaviour {
	public GameObject missiles;
	public GameObject repairer;
	public GameObject footerMenu;
	public GameObject dolmusPanel;
	public GameObject background;
	public float delay;
	public float time;
	public float killTime;
	private bool isNotAnimated = true;
	private Vector3 disorientation = new Vector3(1.0f,0.0f, 0.0f);
	private Vector3 sceneDisorientation = new Vector3(0.0f, -1.0f, 0.0f);
	private Vector3 dolmusPanelDisorientation = new Vector3(10.0f, 0.0f, 0.0f);
	private Vector3 missileTargetPosition;
	private Vector3 repairerTargetPosition;
	private Vector3 sceneTargetPosition;
	private Vector3 dolmusPanelTargetPosition;
	private bool killed = false;
	private float killedTime;
	public FooterScript footerScript;
	public JetpackIntro jetpackIntro;
	
	public AudioSource menuIntroSound;
	public AudioSource missileIntroSound;
	public AudioSource jetPackSound;
	
	/// <summary>
	/// Resting positions are captured once, before any shift, so every later enable can reset to
	/// them.
	/// </summary>
	void Awake () {
		missileTargetPosition = missiles.transform.position;
		repairerTargetPosition = repairer.transform.position;
		sceneTargetPosition = background.transform.position;
		dolmusPanelTargetPosition = dolmusPanel.transform.position;
	}
	
	void Start() {
		footerScript.ActivateFooterMenu(footerMenu);
	}
	
	/// <summary>
	/// Resetting before shifting makes each enable start from the same offset positions, not from
	/// wherever an earlier exit tween left them.
	/// </summary>
	void OnEnable () {
		restartMenu();
		shiftMenu();
		menuAnimation(delay);
		footerScript.ActivateFooterMenu(footerMenu);
	}
	
	void Update() {
		if(killed) {
			// isNotAnimated makes menuEnd start only once per kill; it is set back when the object
			// deactivates.
			if(isNotAnimated) {
				menuEnd();
				isNotAnimated = false;
			}
			// With killTime 3, each exit tween lasts 1 second and the last ones finish at 2, so
			// deactivation after 3 follows their end.
			if(Time.time - killedTime > killTime) {
						gameObject.SetActive(false);
						isNotAnimated = true;
			}
		}
	}
	
	void restartMenu() {
		missiles.transform.position = missileTargetPosition;
		repairer.transform.position = repairerTargetPosition;
		background.transform.position = sceneTargetPosition;
		dolmusPanel.transform.position = dolmusPanelTargetPosition;
	}
	
	void shiftMenu() {
		missiles.transform.Translate(disorientation);
		repairer.transform.Translate(-disorientation);
		background.transform.Translate(sceneDisorientation);
		dolmusPanel.transform.Translate(dolmusPanelDisorientation);
	}
	
	void menuAnimation(float delayAnimation) {
		// Example: with time 3 and delay 0.5, background moves at 0.5–1.5, missiles at 1.5–2.5,
		// and repairer and panel together at 2.5–3.5; the jetpack sound starts at 2.7.
		float animationTime = time/3;
		
		var arg1 = new Hashtable();
        arg1.Add("delay", delayAnimation);
        arg1.Add("time", animationTime);
		arg1.Add("position", sceneTargetPosition);
        iTween.MoveTo(background, arg1);
		if(GameManager.IsSoundFxActive()) {
			menuIntroSound.PlayDelayed(delayAnimation);
		}
		
		var arg2 = new Hashtable();
        arg2.Add("delay", delayAnimation + animationTime);
        arg2.Add("time", animationTime);
		arg2.Add("position", missileTargetPosition);
        iTween.MoveTo(missiles, arg2);
		if(GameManager.IsSoundFxActive()) {
			missileIntroSound.PlayDelayed(delayAnimation + animationTime);
		}
		
		var arg3 = new Hashtable();
        arg3.Add("delay", delayAnimation + animationTime*2);
        arg3.Add("time", animationTime);
		arg3.Add("position", repairerTargetPosition);
        iTween.MoveTo(repairer, arg3);
		
		var arg4 = new Hashtable();
        arg4.Add("delay", delayAnimation + animationTime*2);
        arg4.Add("time", animationTime);
		arg4.Add("position", dolmusPanelTargetPosition);
        iTween.MoveTo(dolmusPanel, arg4);
		
		if(GameManager.IsSoundFxActive()) {
			jetPackSound.PlayDelayed(delayAnimation + animationTime*2.2f);
		}
	}
	
	/// <summary>
	/// Only the kill time is recorded here; the exit animation begins on the next Update.
	/// </summary>
	public void killMenu() {
		killed = true;
		killedTime = Time.time;
		jetpackIntro.killJetpacks();
	}
	
	public void resurrectMenu() {
		killed = false;
		jetpackIntro.resurrectJetpacks();
	}

	
	public bool isNotKilled() {
		return !killed;	
	}
	
	/// <summary>
	/// Missiles and repairer move by the same offsets shiftMenu used, while background and panel
	/// move by the negated offsets; missiles start first, the repairer half a step later, and the
	/// background and panel one full step later.
	/// </summary>
	void menuEnd() {
		float animationTime = killTime/3;
		
		var arg1 = new Hashtable();
        arg1.Add("delay", 0f);
        arg1.Add("time", animationTime);
		arg1.Add("amount", disorientation);
        iTween.MoveBy(missiles, arg1);
		
		var arg2 = new Hashtable();
        arg2.Add("delay", animationTime/2);
        arg2.Add("time", animationTime);
		arg2.Add("amount", -disorientation);
        iTween.MoveBy(repairer, arg2);
		
		var arg3 = new Hashtable();
        arg3.Add("delay", animationTime);
        arg3.Add("time", animationTime);
		arg3.Add("amount", -sceneDisorientation);
        iTween.MoveBy(background, arg3);
		
		var arg4 = new Hashtable();
        arg4.Add("delay", animationTime);
        arg4.Add("time", animationTime);
		arg4.Add("amount", -dolmusPanelDisorientation);
        iTween.MoveBy(dolmusPanel, arg4);
	}
}
