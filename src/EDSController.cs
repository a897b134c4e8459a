using UnityEngine;

/// <summary>
/// The speed-camera (EDS) zone the minibus is in. While it is inside, the money holder shows the
/// EDS background, the camera pulls back and the traffic managers send a police car after it.
/// The minibus disables this while crashed, which ends the zone.
/// </summary>
public class EDSController : MonoBehaviour {

	public PassangerController passengerController;
	private bool inZone;

	public void EnterEds() {
		if(!inZone) {
			inZone = true;
			passengerController.StartMoneyBG();
		}
	}

	public void StayEds() {
		EnterEds();
	}

	public void ExitEds() {
		if(inZone) {
			inZone = false;
			passengerController.FinishMoneyBG();
		}
	}

	void OnDisable() {
		ExitEds();
	}

	public bool isEDSActive() {
		return inZone;
	}
}
