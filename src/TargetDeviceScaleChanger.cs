/*
 * On Android builds, set through isAndroidBuild, Awake replaces the local scale and world position
 * with the inspector values.
 */
using UnityEngine;

public class TargetDeviceScaleChanger : MonoBehaviour
{
    public Vector3 newScale;

    public Vector3 newPosition;

    public iPhoneGeneration[] targetDevice;
    
    public bool isAndroidBuild;

    void Awake()
    {
        if (isAndroidBuild)
        {
            transform.localScale = newScale;
            transform.position = newPosition;
        }
    }
}
