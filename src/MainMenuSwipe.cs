/*
 * Lays out a swipeable horizontal row of image holders and their matching vehicles from a
 * SwipeControlXY's smoothed value. Awake picks scale coefficients for 4:3 and 16:9 screens, builds
 * the swipe rectangle from baseImg's texture, sets the swipe control's spacing, range and input
 * area, and records each vehicle's offset from its image. OnGUI rebuilds the GUI matrix only when
 * the angle or position changes, passes it to the swipe control, and repositions images and
 * vehicles on each GUI event. OnDisable puts them back at the unswiped layout. img and vehicles
 * are paired by index.
 */
using UnityEngine;

public class MainMenuSwipe: MonoBehaviour {

	public SwipeControlXY swipeCtrl; 

	public Transform[] img;
	public Transform[] vehicles;
	Vector3[] vehicleImgDiff;
	public Rect imgRect;
	public GUITexture baseImg;
	public Vector3 matrixPosition = Vector3.zero;

	Quaternion quat = Quaternion.identity;
	Matrix4x4 matrix = Matrix4x4.identity;

	Vector3 prevMatrixPosition;

	public float matrixAngle;
	float previousAngle;

	float screenWidth = 960; //Iphone is default
	
	float imgAspectRatioCoeff = 1.0f;
	float vehAspectRatioCoeff = 1.0f;
	
	public bool expandInputAreaToFullWidth = false;
    public bool centerMatrixOnScreen = true;

	void Awake(){
		
		float ipad = 4.0f/3.0f;
		float iphone = 16.0f/9.0f;

		float aRatio = (float)Screen.width / Screen.height;
		// The aspect ratio must match within 0.01, e.g. 1024x768 gives 1.333 (4:3); any other
		// ratio keeps the default coefficients and a screenWidth of 960.
		if(Mathf.Abs(aRatio - ipad) < 0.01f){ //iPad
			imgAspectRatioCoeff = 1.666f;
            vehAspectRatioCoeff = 0.8f;
		}else if(Mathf.Abs(aRatio - iphone) < 0.01f){ //iPhone
			imgAspectRatioCoeff = 1.0f;
			vehAspectRatioCoeff = 1.0f;
			screenWidth = 1920;
		}

		if(!swipeCtrl)
			swipeCtrl = gameObject.GetComponent<SwipeControlXY>();
		// An all-zero Rect means "derive it". Example: a 512-wide texture on 4:3 gives x ≈
		// 512*0.315*1.666 ≈ 268.7 and width 307.2, with y at minus half the texture height.
		if(imgRect == new Rect(0,0,0,0))
			imgRect = new Rect( baseImg.texture.width * 0.315f * imgAspectRatioCoeff, -baseImg.texture.height*0.5f, baseImg.texture.width*0.6f, baseImg.texture.height);

		// One swipe step spans 1.05 texture widths; with the y spacing and y max at 0, only
		// horizontal swiping changes the value.
		swipeCtrl.pxDistBetweenValues.x = baseImg.texture.width * 1.05f;
		swipeCtrl.pxDistBetweenValues.y = 0;
		
		swipeCtrl.maxValue.x = 1.0f;
		swipeCtrl.maxValue.y = 0.0f;

		// The full-width area starts half of screenWidth to the left, because after centering the
		// coordinates are relative to matrixPosition.
		if(expandInputAreaToFullWidth)
			swipeCtrl.SetActiveArea( new Rect(-screenWidth * 0.5f, imgRect.y, Screen.width, imgRect.height));
		else
			swipeCtrl.SetActiveArea( imgRect);
	
		swipeCtrl.CalculateEdgeRectsFromActiveArea( imgRect );
		
		swipeCtrl.Setup();
		
        if(centerMatrixOnScreen)
        {
		    // Rounded so that the GUI origin falls on whole pixels.
		    matrixPosition.x += Mathf.Round( screenWidth * 0.5f );
		    matrixPosition.y += Mathf.Round( Screen.height * 0.5f );
        }

		// Offsets are taken before any swipe has moved anything; each vehicle needs an image at
		// the same index.
		vehicleImgDiff = new Vector3[vehicles.Length];
		for(int i=0; i<vehicleImgDiff.Length; i++){
			vehicleImgDiff[i] = vehicles[i].position - img[i].position;
		}

	}

	void OnGUI(){

		// The matrix is rebuilt only when the angle or position has changed since the last GUI
		// call.
		if( matrixAngle != previousAngle || matrixPosition != prevMatrixPosition){
			
			quat.eulerAngles = new Vector3(0,0,matrixAngle);
			previousAngle = matrixAngle;
			
			matrix = Matrix4x4.TRS( matrixPosition, quat, Vector3.one );
			prevMatrixPosition = matrixPosition;

			swipeCtrl.matrix = matrix;
		}
		
		GUI.matrix = matrix;

		//centering the image holders
		Vector3 imgPosition;
		for(int i=0; i<img.Length; i++){
			
			imgPosition = img[i].position;
			// Image x as a fraction of screenWidth. Example with x 268.7, width 307.2 and
			// coefficient 1.666: image 1 at smooth 0 gives (268.7+536.4)/960 ≈ 0.839, and at
			// smooth 1 it moves left by 307.2*0.7 to ≈ 0.615.
			imgPosition.x = (imgRect.x + imgRect.width*i*1.048f*imgAspectRatioCoeff - swipeCtrl.smoothValue.x * imgRect.width*0.7f) / screenWidth;

			img[i].position = imgPosition;
		}

		//centering the vehicles
		for(int i=0; i<vehicles.Length; i++){
			
			Vector3 vehicleHolderPosition = vehicles[i].position;
			// Each vehicle is first put back at its recorded offset from its image, then shifted
			// further by the swipe, so vehicles move farther than images.
			vehicleHolderPosition.x = img[i].position.x + vehicleImgDiff[i].x;
			vehicles[i].position = vehicleHolderPosition;
			
			imgPosition = vehicles[i].position;
			imgPosition.x -= swipeCtrl.smoothValue.x * 3.4f * vehAspectRatioCoeff;
			vehicles[i].position = imgPosition;
		}

	}

	void OnDisable(){

		//centering the image holders
		Vector3 imgPosition;
		for(int i=0; i<img.Length; i++){
			
			imgPosition = img[i].position;
			// Same layout as in OnGUI with the swipe value taken as zero.
			imgPosition.x = (imgRect.x + imgRect.width*i*1.048f*imgAspectRatioCoeff) / screenWidth;
			
			img[i].position = imgPosition;
		}
		
		for(int i=0; i<vehicles.Length; i++){
			vehicles[i].position = img[i].position + vehicleImgDiff[i];
		}

	}

}
