using UnityEngine;
[RequireComponent(typeof(Light))]
public class LightRotater : MonoBehaviour {
	public Vector3 rotation;
	
	// Update is called once per frame
	void Update () {
	}
}
