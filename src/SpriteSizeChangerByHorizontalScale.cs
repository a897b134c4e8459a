/*
 * Scales the object's width once at start by the main camera's half-width (orthographic size times
 * aspect) over 12.44246.
 */
using UnityEngine;

public class SpriteSizeChangerByHorizontalScale : MonoBehaviour 
{
	private void Start()
	{
		float camOrthographicSize = Camera.main.orthographicSize;
		
		float camTotalWidth=camOrthographicSize*Screen.width/Screen.height;
		
		float referenceWidth = 12.44246f;
		
		float localScaleXDeger=(camTotalWidth* gameObject.transform.localScale.x)/referenceWidth;
		
		// The scale is kept when both widths share a whole-number part.
		if(Mathf.FloorToInt(camTotalWidth)!=Mathf.FloorToInt(referenceWidth))
		{	transform.localScale = new Vector3(localScaleXDeger, 
			                                   transform.localScale.y, 
			                                   transform.localScale.z);
		}
	}
}
