/*
 * Animates a checkpoint counter. Each time it is enabled, it pulses the object's scale for one
 * second and then watches CheckpointController.remainingTime. Below five seconds it turns its own
 * text red and shows a rounded-up countdown in criticTimer. Above five seconds it turns the text
 * white again and hides the countdown. While critical and with sound effects on, it plays
 * checkPointSound near each whole second.
 */
using UnityEngine;

public class CheckpointCountAnimation : MonoBehaviour {	
	public CheckpointController checkpointController;	
	public GUIText criticTimer;
	private Vector3 counterScale;
	private Vector3 flashingScale = new Vector3(0.225f, 0.375f, 0);	
	private float startAnimDuration = 1.0f;
	private float speed = 1.5f;	
	private float startingTime;
	private bool isStarting;	
	private bool isCritic;
	private float criticTime = 5.0f;	
	private Color redColor = new Color(0.81f, 0.12f, 0, 1);	
	public AudioSource checkPointSound;
	private void OnEnable(){
		counterScale = transform.localScale;		
		startingTime = Time.time;
		isStarting = true;		
		isCritic = false;
		criticTimer.material.color = redColor;
	}
	
	void Update (){		
		if(isStarting){			
			float currentTime = Time.time;
			if(currentTime - startingTime < startAnimDuration ){				
				// For the first 0.5 s the scale moves toward flashingScale at 1.5 units per
				// second, then back toward the scale saved in OnEnable.
				if(currentTime - startingTime < startAnimDuration * 0.5f)
					transform.localScale = Vector3.MoveTowards(transform.localScale,flashingScale, Time.deltaTime * speed);				
				else
					transform.localScale = Vector3.MoveTowards(transform.localScale, counterScale, Time.deltaTime * speed);
			}
			else{
				isStarting = false;			
			}
		}
		else if(!isCritic){			
			if(checkpointController.remainingTime < criticTime){
				guiText.material.color = redColor;
				isCritic = true;
				criticTimer.gameObject.SetActive(true);				
				criticTimer.text = Mathf.CeilToInt(checkpointController.remainingTime).ToString();
			}
		}
		else if (isCritic){			
			if(checkpointController.remainingTime > criticTime){
				guiText.material.color = Color.white;
				isCritic = false;
				criticTimer.gameObject.SetActive(false);
			}
			else{
				criticTimer.text = Mathf.CeilToInt(checkpointController.remainingTime).ToString ();
			}
			
			if(GameManager.IsSoundFxActive()){
				if(checkpointController.remainingTime > 0.01f)
				{
					// This fires when the fractional part is above 0.9. For example, 3.95 s gives
					// 1 - 0.95 = 0.05, so the tick starts just after each whole second is crossed.
					if((1- (checkpointController.remainingTime - Mathf.Floor (checkpointController.remainingTime))) < 0.1 )
					{
						if(checkPointSound.isPlaying == false)
						{
							checkPointSound.time = 0.1f;
							checkPointSound.Play();
						}
					}
				}
			}
		}
	}	
}
