/*
 * Hides its renderer each time it is enabled and shows it again 1.5 s later.
 */
using UnityEngine;

public class InAppRestoreButton : MonoBehaviour {
	
	float delayTime = 1.5f;
	
	void OnEnable()
	{
		renderer.enabled = false;
		Invoke("_EnableRenderer",delayTime);
	}
	
	private void _EnableRenderer()
	{
		renderer.enabled = true;
	}
	
	private void OnClick()
	{
	}
}
