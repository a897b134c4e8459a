using UnityEngine;

/// <summary>
/// Vehicle shifter.
/// 
/// Shifts vehicle models towards the center of the screen if driver has big mustaches thus the vehicle faces nothing.
/// </summary>
public class VehicleShifter : MonoBehaviour {

	private Vector3 startingPosition;
	public Vector3 shiftingDayi;
	public Vector3 shiftingKral;
	public Vector3 shiftingNebo;

	void Awake () {
		// Captured once so each OnEnable shifts from the original spot instead of adding shifts.
		startingPosition = transform.localPosition;
	}

	void OnEnable() {
		// Drivers not listed leave the current position unchanged.
		switch (GameManager.getSelectedDriver()) {
		case Drivers.DEFAULT:
			transform.localPosition = startingPosition;
			break;
		case Drivers.MURAT:
			transform.localPosition = startingPosition - shiftingDayi;
			break;
		case Drivers.CENGIZ:
			transform.localPosition = startingPosition - shiftingKral;
			break;
		case Drivers.ALI:
			transform.localPosition = startingPosition - shiftingNebo;
			break;
		}
	}

}
