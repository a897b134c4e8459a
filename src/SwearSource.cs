using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows a traffic driver's swear bubble for swearTime seconds, then hides it.
/// </summary>
public class SwearSource : MonoBehaviour {

	public float swearTime = 1.5f;
	private List<Transform> swears = new List<Transform>();
	private List<float> shownTimes = new List<float>();

	public void AddSwear(Transform swear) {
		swear.gameObject.SetActive(true);
		swears.Add(swear);
		shownTimes.Add(Time.time);
	}

	void Update() {
		for(int i = swears.Count - 1; i >= 0; i--) {
			if(Time.time - shownTimes[i] > swearTime) {
				if(swears[i]) {
					swears[i].gameObject.SetActive(false);
				}
				swears.RemoveAt(i);
				shownTimes.RemoveAt(i);
			}
		}
	}
}
