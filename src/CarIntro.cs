using UnityEngine;
using System.Collections;

/// <summary>
/// The main menu's cars: each showing puts them back where they rest in the scene; KillCars
/// drives them off by disorientation over killTime.
/// </summary>
public class CarIntro : MonoBehaviour {

	public GameObject[] cars;
	public float killTime;
	private Vector3 disorientation = new Vector3(20, 0, 0);
	private Vector3[] restPositions;

	void Awake() {
		restPositions = new Vector3[cars.Length];
		for(int i = 0; i < cars.Length; i++) {
			restPositions[i] = cars[i].transform.position;
		}
	}

	void OnEnable() {
		for(int i = 0; i < cars.Length; i++) {
			// A drive-off left unfinished when the menu was hidden must not carry on.
			foreach(iTween tween in cars[i].GetComponents<iTween>()) {
				DestroyImmediate(tween);
			}
			cars[i].transform.position = restPositions[i];
		}
	}

	public void KillCars() {
		foreach(GameObject car in cars) {
			Hashtable hash = new Hashtable();
			hash.Add("time", killTime);
			hash.Add("amount", disorientation);
			iTween.MoveBy(car, hash);
		}
	}
}
