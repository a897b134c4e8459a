/*
 * Enabling it unpauses the game: it hides itself and its parent, restores the time scale and
 * records the resume time.
 */
using UnityEngine;

public class ResumeGame : MonoBehaviour {

	void OnEnable ()
	{
		this.gameObject.SetActive (false);
		this.transform.parent.gameObject.SetActive(false);
        Time.timeScale = 1;		

		GameManager.isGamePaused = false;
		GameManager.returnFromPauseMenuTime = Time.time;
	}
	
}
