/*
 * Stores per-device spacing values for iPad and iPhone layouts in the inspector.
 */
using UnityEngine;

public class FooterButtonSpaceByDeviceChange : MonoBehaviour
{
	public float iPadSpace;
	public float iPhoneSpace;
	void Awake()
	{
	}
}
