using UnityEngine;

/// <summary>
/// The minibus's nitro (the jetpack). Each close pass adds a charge, up to maxCharges; switching
/// it on spends one and it burns for nosDuration seconds. Without a charge it will not start.
/// </summary>
public class JetpackController : MonoBehaviour {

	public int maxCharges = 3;
	public float nosDuration = 3f;

	private int charges;
	private bool active;
	private float activatedTime;

	public void AddNos() {
		if(charges < maxCharges) {
			charges++;
		}
	}

	public void setActiveNos(bool isActive) {
		if(isActive && !active && charges > 0) {
			charges--;
			activatedTime = Time.time;
			active = true;
		}
		else if(!isActive) {
			active = false;
		}
	}

	public bool IsNosActive() {
		return active;
	}

	void Update() {
		if(active && Time.time - activatedTime > nosDuration) {
			setActiveNos(false);
		}
	}
}
