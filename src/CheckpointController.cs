/*
 * Runs the checkpoint countdown. Each frame it shows the remaining time as minutes, seconds and
 * hundredths, and when the time runs out it marks the selected vehicle as crashed and timed out.
 * When CheckpointCollided reports a checkpoint, the remaining time carries over, a bonus is added,
 * the marker moves further along z, and the vehicle's top speed rises. While isCountdownStopped is
 * set, the moment of stopping is recorded so ResetCheckpointTime can add the stopped span back.
 * Two side banners slide in and out after each checkpoint, spread wider on wider screens.
 */
using UnityEngine;

public class CheckpointController : MonoBehaviour 
{
	public GUIText timer;
	
	public string endText;
	
	public float startingCheckpointTime;
	
	public PassangerController passangerController;
	
	private float lastCheckpointTime;

	public float remainingTime;
	private float previousTime;
	private float passedTime;
	
	public GameObject checkpointUILeft;
	public GameObject checkpointUIRight;
	public float checkpointUITime;
	private bool starting;

	public DolmusSelection dolmusController;
	
	SimpleCarController dolmusScript;
	
	public Transform nextCheckPoint;
	
	public bool isCountdownStopped;
	
	private bool isCrashTimeSet;
	private float crashTime;
	
	private float checkpointAddTime = 17f;  		//seconds added at each checkpoint
	
	public AudioSource checkpointSound;
	
	private Vector3 leftOut = new Vector3(-2.9f,0,2.87f);
	private Vector3 leftIn = new Vector3(-1.9f,0,2.87f);
	
	private Vector3 rightOut = new Vector3(2.9f,0,2.87f);
	private Vector3 rightIn = new Vector3(1.9f,0,2.87f);
	
	private float averageCheckPointStep = 840;
	
	private iPhoneGeneration[] targetDeviceiPhone5 = 
	{
		iPhoneGeneration.iPodTouch5Gen,
		iPhoneGeneration.iPodTouchUnknown,
		iPhoneGeneration.iPhone5,
		iPhoneGeneration.iPhone5C,
		iPhoneGeneration.iPhone5S,
		iPhoneGeneration.iPhone6,
		iPhoneGeneration.iPhone6Plus
	};
	
	private iPhoneGeneration[] targetDeviceiPhone4 =
	{
		iPhoneGeneration.iPhone3GS,
		iPhoneGeneration.iPhone4,
		iPhoneGeneration.iPhone4S
	};
	
	float basePositionShift = 1.705f;
	float baseAspectRatio = 1.33f;
	
	float coinTime = 0.5f;
	
	void OnEnable()
	{	
		// Uses the long side over the short side, so portrait and landscape give the same ratio.
		float aspectRatio ;
		
		if(Screen.width > Screen.height)
			aspectRatio = (float)Screen.width / (float)Screen.height;
		else
			aspectRatio = (float)Screen.height / (float)Screen.width;
			
		// Wider screens push the banners outward: at 16:9 (about 1.78), the shift is 1.705 × 0.45,
		// about 0.76 units per side.
		float aspectDiff = aspectRatio - baseAspectRatio;
		float totalPosShift = basePositionShift * aspectDiff;
		
		leftIn+=(totalPosShift * Vector3.left);
		leftOut +=(totalPosShift * Vector3.left);
		rightIn += (totalPosShift * Vector3.right);
		rightOut += (totalPosShift * Vector3.right);
		
		checkpointUILeft.transform.localPosition = leftOut;
		checkpointUIRight.transform.localPosition = rightOut;
		
		dolmusScript = dolmusController.dolmusList[dolmusController.selectedDolmus].GetComponent<SimpleCarController>();
		startingCheckpointTime = GameManager.checkPointTime;
		previousTime = startingCheckpointTime;
		lastCheckpointTime = Time.time;
		starting = true;
		
		// The first checkpoint is placed at the average step along z; CheckpointCollided advances
		// it from there.
		Vector3 nextCheckPos = nextCheckPoint.position;
		nextCheckPos.z = averageCheckPointStep;
		nextCheckPoint.position = nextCheckPos;
		
		isCountdownStopped = false;
		crashTime = 0;

		if(!GameManager.IsSoundFxActive())
			Destroy(checkpointSound.gameObject);
	}
	
	void Update()
	{	
		if(!isCountdownStopped)
		{
			//Checking the final time remaining
			passedTime = Time.time - lastCheckpointTime ;
			// Time left is the carried-over time plus half a second per collected coin, minus the
			// time since the last checkpoint: 20 s carried, 4 coins and 5 s passed give 17 s.
			remainingTime = previousTime + passangerController.NumOfCoins() * coinTime - (passedTime);
			
			string timeText;
			
			if(remainingTime > 0)
			{
				int minute = Mathf.FloorToInt(remainingTime)/60;
				int second = Mathf.FloorToInt(remainingTime)%60;
				int hundredths = Mathf.FloorToInt(100f*(remainingTime - Mathf.Floor(remainingTime)));
				
				// Fixed layout "MM : SS : HH"; only the digit slots 0, 1, 5, 6, 10 and 11 are
				// overwritten below.
				char[] timeChars = new char[]{'0','0',' ',':',' ','0','0',' ',':',' ','0','0','\0'};
				timeChars[0] = (char)(minute/10 + '0');
				timeChars[1] = (char)(minute%10 + '0');
				timeChars[5] = (char)(second/10 + '0');
				timeChars[6] = (char)(second%10 + '0');
				timeChars[10] = (char)(hundredths/10 + '0');
				timeChars[11] = (char)(hundredths%10 + '0');
				
				timeText = new string(timeChars);
			}
			else
			{
				timeText = "00 : 00 : 00";
				dolmusScript.crashed = true;
				dolmusScript.isTimeOut = true;
			}
			
			timer.text = timeText;
		}
		else
		{
			// Records only the first frame of a stop, so crashTime marks when the countdown
			// halted.
			if(!isCrashTimeSet)
			{
				crashTime = Time.time;
				isCrashTimeSet = true;
			}
		}
		
		// Banners show only within checkpointUITime after a real checkpoint, not at the start.
		// They slide in during the first half of that window and out during the second.
		if(!starting && (Time.time - lastCheckpointTime) < checkpointUITime)
		{
			float timeSinceCheckpoint = Time.time - lastCheckpointTime;
			checkpointUILeft.SetActive(true);
			checkpointUIRight.SetActive(true);
			
			
			// Each frame moves a share of the remaining distance scaled by deltaTime, so the slide
			// eases toward its target.
			float lerpRatio = 8*Time.deltaTime/checkpointUITime;
			
			if(timeSinceCheckpoint<(checkpointUITime*0.5f))
			{
				checkpointUILeft.transform.localPosition = Vector3.Lerp(checkpointUILeft.transform.localPosition,leftIn,lerpRatio);
				checkpointUIRight.transform.localPosition = Vector3.Lerp(checkpointUIRight.transform.localPosition,rightIn,lerpRatio);
			}
			else
			{
				checkpointUILeft.transform.localPosition = Vector3.Lerp(checkpointUILeft.transform.localPosition,leftOut,lerpRatio);
				checkpointUIRight.transform.localPosition = Vector3.Lerp(checkpointUIRight.transform.localPosition,rightOut,lerpRatio);
			}
		}
		else
		{
			checkpointUILeft.SetActive(false);
			checkpointUIRight.SetActive(false);
		}
	}
	
	public void CheckpointCollided()
	{
		if(!dolmusScript.crashed)
		{
			lastCheckpointTime = Time.time;
			// Carries the time left at this moment into the next leg; the coin bonus is already
			// folded into remainingTime.
			previousTime = remainingTime;
			starting = false;
			
			Vector3 nextCheckPos = nextCheckPoint.position;
			// The next checkpoint lands 840 ± 25% further along, between 630 and 1050 units.
			nextCheckPos.z += averageCheckPointStep + averageCheckPointStep*0.25f*Random.Range(-1f,1f);
			nextCheckPoint.position = nextCheckPos;
		
			passangerController.FlushCoins();
			
			//raise the top speed a little at each checkpoint, up to a limit
			if(dolmusScript.topSpeed < (GameManager.topSpeed*1.75f))
			{
				dolmusScript.topSpeed +=2f;
			}
			
			previousTime += checkpointAddTime;
			
			if(GameManager.IsSoundFxActive())
			{
				checkpointSound.Play();
			}
		}
	}
	
	/// <summary>
	/// Resumes after a stop by adding the stopped span back, plus a 17 s bonus when under 17 s were
	/// left. For example, with 10 s left and a 3 s stop, previousTime grows by 20. After a timeout,
	/// the leg restarts now with 17 s.
	/// </summary>
	public void ResetCheckpointTime()
	{
		if(remainingTime<checkpointAddTime)
		{
			previousTime += checkpointAddTime + Time.time - crashTime;
		}
		else
		{
			previousTime += Time.time - crashTime;
		}
		
		if(dolmusScript.isTimeOut)
		{
			lastCheckpointTime = Time.time;
			previousTime = checkpointAddTime;
		}
		
		isCrashTimeSet = false;
	}
}
