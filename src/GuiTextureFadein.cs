/*
 * Starts one iTween fade on this object when it starts, taking its alpha to targetAlpha over time
 * seconds after waiting delay seconds.
 */
using UnityEngine;
using System.Collections;

public class GuiTextureFadein : MonoBehaviour {
	
	public float time;
	public float initialAlpha;
	public float targetAlpha;
	public float delay;
	
	void Start () {
		Hashtable hash = new Hashtable();
            hash.Add("delay", delay);
            hash.Add("time", time);
            hash.Add("alpha", targetAlpha);
            iTween.FadeTo(gameObject, hash);
	}
}
