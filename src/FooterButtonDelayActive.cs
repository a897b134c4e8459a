/*
 * Disables this object's collider for one second after each enable, so early clicks are blocked.
 */
using UnityEngine;

public class FooterButtonDelayActive : MonoBehaviour
{
	void OnEnable()
	{
		collider.enabled = false;
		Invoke("_EnableButtonCollider",1f);
	}

	void _EnableButtonCollider()
	{
		collider.enabled = true;
	}
}
