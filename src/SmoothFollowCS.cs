/*
 * Moves a camera after the selected car along fixed axes. Each Update picks a height, pitch and
 * distance from the car's state, then eases the current values toward them. The states are nitro,
 * an obstacle or bridge, a negative x position and EDS. It then narrows the car's x into the
 * camera's range and sets the camera behind the car on z. A crash calls Shake, which starts a
 * decaying jitter that LateUpdate applies. Once the jitter runs out, RotateAroundCar turns the
 * camera to face the car and then circles it. When the crash ends, both flags clear and rotation
 * snaps back to the wanted pitch.
 */
using UnityEngine;

public class SmoothFollowCS : MonoBehaviour 
{
	public float wantedDistance;
	public float height;
	public float heightDamping;
	public float rotationDamping;
	public float distanceDamping;
	public float wantedHeight;
	public float wantedRotationAngle;
	public float currentRotationAngle;
	public float currentHeight;
	public float currentDistance;
	public Quaternion wantedRotation;
	public DolmusSelection dolmusSelector;
	private SimpleCarController driveScript;
	private Transform target;
	private float shakeIntensity;
	private float shakeDecay;

	private bool shaked;

	bool isRotateCamera;
	bool isFocusCamera;
	float angle;
	Vector3 rotationCenter;

	float minCameraX = -12f;
	float maxCameraX = 8f;
	float maxRoadWidthX = 12f*2f;

	public CameraObstacle cameraObstacle;
	public EDSController edsController;
	
	Vector3 targetMovement = Vector3.zero;

	/// <summary>
	/// Takes the target from the selector's list, then calls Update once so the camera is placed
	/// before the first frame. The distance is reset afterwards, so that first call eases from the
	/// old distance.
	/// </summary>
	void OnEnable()
	{
		target = dolmusSelector.dolmusList[dolmusSelector.selectedDolmus].transform;
		driveScript = target.GetComponent<SimpleCarController>();
		transform.rotation = Quaternion.Euler(Vector3.right*60);
		Update();
		currentDistance = wantedDistance;
	}

	void Update() 
	{
		// Following is skipped only when the car is crashed, the camera is focused and the orbit
		// has started.
		if (!driveScript.crashed || !isRotateCamera || !isFocusCamera)
		{
			// Branch order sets priority: nitro or obstacle first, then a car at negative x, then
			// EDS, then the plain defaults.
			if (driveScript.isUsingNos() || cameraObstacle.isObstacle)
			{
				if(cameraObstacle.isBridge)
				{
					wantedHeight = target.position.y + height * 1.3f;
				}
				else
				{
					wantedHeight = target.position.y + height * 1.55f;
				}

				wantedRotation = Quaternion.Euler(Vector3.right * wantedRotationAngle * 1.1f);
			}
			else if (target.position.x<0)
			{
				wantedHeight = target.position.y + height * 0.7f;
				wantedRotation = Quaternion.Euler(Vector3.right * wantedRotationAngle * 0.95f);
			}
			else if(edsController.isEDSActive())
			{
				wantedHeight = target.position.y + height * 1.2f;
				wantedRotation = Quaternion.Euler(Vector3.right * wantedRotationAngle * 1.1f);	
			}
			else
			{
				wantedHeight = target.position.y + height;
				wantedRotation = Quaternion.Euler(Vector3.right * wantedRotationAngle);
			}

			currentRotationAngle = transform.eulerAngles.y;
			currentHeight = transform.position.y;

			if(cameraObstacle.isObstacle && target.position.x>0)
			{
				// With an obstacle and the car at positive x, height eases at twice the usual
				// rate.
				currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping*2 * Time.deltaTime);
			}
			else
			{
				currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
			}

			// While crashed, the pitch is left to the crash sequence.
			if(!driveScript.crashed)
			{
				transform.rotation = Quaternion.Lerp (transform.rotation, wantedRotation, Time.deltaTime * rotationDamping);
			}

			Vector3 tempTargetPos = target.position;
			// Scales x by (8 - -12) / 24, about 0.83, so a car at x 12 puts the camera at x 10.
			tempTargetPos.x *= (maxCameraX-minCameraX)/maxRoadWidthX;
			tempTargetPos.y = currentHeight;

			if(driveScript.isUsingNos())
			{
				currentDistance = Mathf.Lerp(currentDistance, wantedDistance * 1.1f, Time.deltaTime * distanceDamping);
			}
			else if (edsController.isEDSActive())
			{
				currentDistance = Mathf.Lerp(currentDistance, wantedDistance * 1.5f, Time.deltaTime * distanceDamping);
			}
			else if(tempTargetPos.x<0)
			{
				currentDistance = Mathf.Lerp(currentDistance, wantedDistance*0.8f, Time.deltaTime * distanceDamping);
			}
				
			else
			{
				currentDistance = Mathf.Lerp(currentDistance, wantedDistance, Time.deltaTime * distanceDamping);
			}

			// A non-bridge obstacle eases distance a second time in the same frame, toward 1.1
			// times the wanted distance.
			if(cameraObstacle.isObstacle && !cameraObstacle.isBridge)
			{
				currentDistance = Mathf.Lerp(currentDistance, wantedDistance * 1.1f, Time.deltaTime * distanceDamping);
			}

			tempTargetPos.z -= currentDistance;

			transform.position = tempTargetPos;
		}

		// The shaked flag makes Shake fire once per crash. It clears when the crash ends.
		if (driveScript.crashed && !shaked)
		{
			Shake();
		}
		else if (!driveScript.crashed && shaked)
		{
			shaked = false;

			isRotateCamera = false;
			isFocusCamera = false;

			transform.rotation = wantedRotation;
		}
	}

	void LateUpdate()
	{
		ShakeAnimation();
	}

	void ShakeAnimation()
	{
		// Adds random offsets to each quaternion component and lowers the intensity by a fixed
		// step each frame until it reaches zero or below.
		if (shakeIntensity > 0)
		{
			transform.rotation = new Quaternion(
				transform.rotation.x + UnityEngine.Random.Range (-shakeIntensity, shakeIntensity) * .03f,
				transform.rotation.y + UnityEngine.Random.Range (-shakeIntensity, shakeIntensity) * .03f,
				transform.rotation.z + UnityEngine.Random.Range (-shakeIntensity, shakeIntensity) * .03f,
				transform.rotation.w + UnityEngine.Random.Range (-shakeIntensity, shakeIntensity) * .03f);
			
			shakeIntensity -= shakeDecay;
		}
		else
		{
			RotateAroundCar();
		}
	}

	/// <summary>
	/// Adds -360 to any component above 180, so 350 becomes -10.
	/// </summary>
	void NormalizeAngle(ref Vector3 eulerAngles)
	{
		if (eulerAngles.x > 180.0f)
		{
			eulerAngles.x = -(360.0f - eulerAngles.x);
		}

		if (eulerAngles.y > 180.0f)
		{
			eulerAngles.y = -(360.0f - eulerAngles.y);
		}

		if (eulerAngles.z > 180.0f)
		{
			eulerAngles.z = -(360.0f - eulerAngles.z);
		}
	}

	/// <summary>
	/// Runs as three steps while crashed. The first frame sets focus. Later frames turn toward the
	/// car until the Euler difference is 0.5 or less; the camera then locks on, stores a starting
	/// angle and the car's position, and begins to circle.
	/// </summary>
	void RotateAroundCar()
	{
		if (!isFocusCamera && driveScript.crashed)
		{
			isFocusCamera = true;
		}
		else if(driveScript.crashed && !isRotateCamera && isFocusCamera)
		{
			Quaternion finalRotation = Quaternion.LookRotation(target.position - transform.position);
			
			Vector3 rotationDifference = transform.rotation.eulerAngles - finalRotation.eulerAngles;
			NormalizeAngle(ref rotationDifference);
			if (rotationDifference.magnitude > .5f)
			{
				float rotateAroundCarSpeed = 2.5f;
				transform.rotation = Quaternion.Lerp (transform.rotation
				                                      , finalRotation
				                                      , Time.deltaTime * rotateAroundCarSpeed);
			}
			else
			{
				Vector3 sectionLine = target.position - transform.position;
				
				transform.LookAt(target.position);
				isRotateCamera = true;

				if (target.position.x > 0)
				{
					// The angle comes from the atan of the camera-to-car vector's -z/x, offset by
					// 3π/2 or π/2 depending on the car's side.
					angle = 3.0f / 2.0f * Mathf.PI + Mathf.Atan(-sectionLine.z / sectionLine.x);
				}
				else
				{
					angle = Mathf.PI / 2.0f + Mathf.Atan(-sectionLine.z / sectionLine.x);
				}
				targetMovement = target.position;
			}
		}
		else if(driveScript.crashed && isRotateCamera && isFocusCamera)
		{
			float speed = 50f;
   	   		// Shifts the camera by the car's movement since last frame, so the circle stays
   	   		// centred on a moving car.
   	   		transform.position += target.position-targetMovement;
   	   		targetMovement = target.position;
			rotationCenter = Vector3.right*target.position.x + Vector3.up*transform.position.y + Vector3.forward * target.position.z;
			// Circles at 50 degrees a second around an upright axis through the car, at the
			// camera's own height.
			transform.RotateAround(rotationCenter, Vector3.up, Time.deltaTime*speed);
			transform.LookAt(target.position);
			
			if (target.position.x > 0)
			{
				angle += Time.deltaTime * 0.5f;
			}
			else
			{
				angle -= Time.deltaTime * .5f;
			}
			
			// Wraps the angle back by one turn whenever it passes plus or minus 2π.
			if (angle > 2.0f * Mathf.PI)
			{
				angle -= 2.0f * Mathf.PI;
			}
			else if(angle < -2.0f * Mathf.PI)
			{
				angle += 2.0f * Mathf.PI;
			}
		}
	}

	void Shake()
	{
		// A crashingMagnitude of 20 gives log10(100) × 0.1 = 0.2, with a decay of 0.008, so the
		// jitter lasts about 25 frames.
		shakeIntensity = Mathf.Log10(driveScript.crashingMagnitude * 5) * .1f;
		shakeDecay = shakeIntensity * .04f;
		
		shaked = true;
	}
}
