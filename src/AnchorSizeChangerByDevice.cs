/*
 * Destroys this component on its first frame, so the anchor and position fields are not read here.
 */
using UnityEngine;

public class AnchorSizeChangerByDevice : MonoBehaviour
{
	public UIAnchor anchor;
	public Vector2 ipadPos;
	public Vector2 widePos;
	void Start()
	{
		Destroy(this);
	}
}
