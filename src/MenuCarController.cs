using UnityEngine;

public class MenuCarController : MonoBehaviour {
	Vector3 initialPosition;
	// Use this for initialization
	void Awake () {
		// The starting position is saved in Awake so that Start tweens back to it over 1 second
		// after other scripts move the car.
		initialPosition = transform.position;
	}
	
	void Start () {
		iTween.MoveTo(gameObject, initialPosition, 1.0f);
	}

	// Update is called once per frame
	void Update () {
	}
}
