/*
 * On each enable, jumps the button 5 units left of its Awake-time local position and uses iTween
 * to slide it back over 0.5 seconds. The start waits 0.2 seconds per order step, so order 3 starts
 * after 0.6 seconds.
 */
using System.Collections;
using UnityEngine;

public class Button_Tween : MonoBehaviour 
{
	public int order = 0;
	Vector3 pos;

	void Awake()
	{
		pos = transform.localPosition;
	}

	void OnEnable()
	{
		transform.localPosition = pos-new Vector3(5,0,0);
		AnimateButtons();
	}

	void AnimateButtons()
	{
		float delayFactor = 0.2f*order;
		float timeFactor = 0.5f;

		Hashtable ht = new Hashtable();
		ht.Add("position",pos);
		ht.Add("time",timeFactor);
		ht.Add("delay",delayFactor);
		ht.Add("islocal",true);

		iTween.MoveTo(gameObject,ht);
	}
}
