/*
 * Restarts radioText by turning it off and on whenever this object is enabled, then switches
 * itself off again.
 */
using UnityEngine;

public class RestartRadio : MonoBehaviour
{
	public GameObject radioText;

	void OnEnable ()
	{
		// The off-then-on toggle makes radioText's own disable and enable handlers run again even
		// if it was already active.
		radioText.SetActive(false);
		radioText.SetActive(true);
		gameObject.SetActive(false);
	}
}
