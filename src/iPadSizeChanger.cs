using UnityEngine;
/// <summary>
/// Holds size and position values for iPad and iPhone screens.
/// </summary>
public class iPadSizeChanger : MonoBehaviour {


	/// <summary>
	/// This class only stores these four vectors and has no logic.
	/// </summary>
	public Vector3 iPadSize;
	public Vector3 iPadPosition;

	public Vector3 iPhoneSize;
	public Vector3 iPhonePosition;
	
}
