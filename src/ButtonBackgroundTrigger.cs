/*
 * Forwards a mouse press on this object's collider to the assigned trigger's trigger method.
 */
using UnityEngine;

public class ButtonBackgroundTrigger : MonoBehaviour
{
	public ButtonControlGUITexture trigger;
	void OnMouseDown()
	{
		trigger.trigger();
	}
}
