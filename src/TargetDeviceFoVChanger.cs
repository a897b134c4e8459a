/*
 * Holds a field-of-view value and a list of device generations as inspector fields.
 */
using UnityEngine;

public class TargetDeviceFoVChanger : MonoBehaviour
{
    public float newFieldOfView;

    public iPhoneGeneration[] targetDevice;

    void Awake()
    {
    }
}
