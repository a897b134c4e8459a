using UnityEngine;

/// <summary>
/// The popup after a crash: it offers the continue screen for continueTime seconds; if the player
/// lets the offer lapse it is skipped and the restart screen opens. isRestartRace is set by the
/// restart screen: from then on the continue button restarts the race.
/// </summary>
public class EndGamePopUpScript : MonoBehaviour {

	public GameObject continueScreen;
	public GameObject restartScreen;
	public float continueTime = 5f;
	public bool isRestartRace;
	public bool isSkipped;
	private float shownTime;

	void OnEnable() {
		shownTime = Time.time;
		continueScreen.SetActive(true);
	}

	void Update() {
		if(!isRestartRace && continueScreen.activeSelf && Time.time - shownTime > continueTime) {
			isSkipped = true;
			restartScreen.SetActive(true);
		}
	}
}
