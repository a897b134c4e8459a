using UnityEngine;

/// <summary>
/// Moves the object to newPosition each time it is enabled, on the Android build only, as
/// TargetDeviceScaleChanger does in Awake.
/// </summary>
public class TargetDevicePositionChanger : MonoBehaviour {

	public Vector3 newPosition;
	public bool isAndroidBuild;

	void OnEnable() {
		if (isAndroidBuild) {
			transform.position = newPosition;
		}
	}
}
