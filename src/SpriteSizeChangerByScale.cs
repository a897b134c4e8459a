/*
 * Scales the object's width and height once at start by the main camera's half-width over
 * 12.44246.
 */
using UnityEngine;

public class SpriteSizeChangerByScale : MonoBehaviour 
{
	void Start()                                                                                                                                                                                                                                                                            
	{
		float camOrthographicSize = Camera.main.orthographicSize;
		
		float camTotalWidth=camOrthographicSize*Screen.width/Screen.height;                                                                                                                                                                                                             
		float referenceWidth = 12.44246f;

		float localScaleXDeger=(camTotalWidth* gameObject.transform.localScale.x)/referenceWidth;

		float localScaleYDeger = (gameObject.transform.localScale.y) * (camTotalWidth / referenceWidth);
		
		// With orthographic size 5 on a 16:9 screen, the half-width is about 8.89. Since 8 and 12
		// differ, both axes scale by about 0.71; matching whole-number parts leave the scale
		// untouched.
		if(Mathf.FloorToInt(camTotalWidth)!=Mathf.FloorToInt(referenceWidth))
		{
			transform.localScale = new Vector3(localScaleXDeger,                                                      
			                                   localScaleYDeger, 
			                                   transform.localScale.z);
		}
	}
}
