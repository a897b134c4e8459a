/*
 * On start, slides this object by amount relative to where it is, linearly over time seconds via
 * iTween, and plays warningAudio after the same delay so that sound and motion begin together.
 */
using System.Collections;
using UnityEngine;

public class GuiTextureMove : MonoBehaviour {
	
	public float time;
	public float delay;
	public Vector3 amount;
	public AudioSource warningAudio;
	
	void Start () {
		
		Hashtable hash = new Hashtable();
        hash.Add("delay", delay);
        hash.Add("time", time);
        hash.Add("amount", amount);
        hash.Add("easeType", "linear" );
        iTween.MoveAdd(gameObject, hash);
		warningAudio.PlayDelayed(delay);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
