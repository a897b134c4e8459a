/*
 * Scales the object's width once at start by the main camera's half-width over 9.330803, unless
 * both widths share a whole-number part.
 */
using UnityEngine;

public class SpriteSizeChangerByHorizontalScaleScaleUp : MonoBehaviour 
{
	float referenceWidth = 9.330803f;

	void Start()
	{
		float camOrthographicSize = Camera.main.orthographicSize;
		
		float camTotalWidth = camOrthographicSize * Screen.width / Screen.height;

		float localScaleXDeger=(camTotalWidth* gameObject.transform.localScale.x)/referenceWidth;
		
		if(Mathf.FloorToInt(camTotalWidth)!=Mathf.FloorToInt(referenceWidth))
		{	transform.localScale = new Vector3(localScaleXDeger, 
			                                   transform.localScale.y, 
			                                   transform.localScale.z);
		}
	}
}
