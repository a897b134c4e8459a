/*
 * A tuning panel that, on every OnGUI pass, binds sliders straight to GameManager's checkpoint
 * time, throttle and speed values and echoes them into the matching GUIText labels. Start fills in
 * speed defaults only when they are negative. The Start button enables the loader script.
 */
using UnityEngine;

public class DebugMenu : MonoBehaviour {
    public GUIText checkPointTime;
    public GUIText maxThrottle;
    public GUIText nosThrottle;
    public GUIText topSpeed;
    public GUIText minSpeed;
    public MonoBehaviour gameLoaderScript;
    public GUISkin skin;
   
    void Start()  {
	// topSpeed must be set first because minSpeed derives from it. For example, driver 2 gives 35
	// and then 15.
	if(GameManager.topSpeed < 0f)
		GameManager.topSpeed = GameManager.getSelectedDriver()*5f +25.0f;
	if(GameManager.minSpeed < 0f)
		GameManager.minSpeed = GameManager.topSpeed -20.0f;
		
     }	
	 	
	void OnGUI() {
		GUI.skin = skin;
        GameManager.checkPointTime = GUI.HorizontalSlider(new Rect(Screen.width * 0.35f, Screen.height  * 0.1f,   Screen.width * 0.35f,Screen.height  * 0.1f), GameManager.checkPointTime, 0f, 50f);        
        // The value is shown truncated, so 12.9 reads as 12.
        checkPointTime.text = ((int)GameManager.checkPointTime).ToString();

        GameManager.maxThrottle = GUI.HorizontalSlider(new Rect(Screen.width * 0.35f, Screen.height  * 0.23f,Screen.width  * 0.35f,Screen.height  * 0.1f), GameManager.maxThrottle, 0.0f, 0.8f);        
        maxThrottle.text = GameManager.maxThrottle.ToString();

        GameManager.nosThrottle = GUI.HorizontalSlider(new Rect(Screen.width * 0.35f, Screen.height  * 0.38f, Screen.width * 0.35f,Screen.height  * 0.1f), GameManager.nosThrottle, 0f, 1f);        
        nosThrottle.text = GameManager.nosThrottle.ToString();
		
		GameManager.minSpeed = GUI.HorizontalSlider(new Rect(Screen.width * 0.35f, Screen.height  * 0.53f,   Screen.width * 0.35f,Screen.height  * 0.1f), GameManager.minSpeed, 0f, 25f);        
        minSpeed.text = GameManager.minSpeed.ToString();
		
		GameManager.topSpeed = GUI.HorizontalSlider(new Rect(Screen.width * 0.35f, Screen.height  * 0.68f, Screen.width * 0.35f,Screen.height  * 0.1f), GameManager.topSpeed, 0f, 50f);        
        topSpeed.text = GameManager.topSpeed.ToString();
		
        // Enabling gameLoaderScript is the only effect of this button.
        if (GUI.Button( new Rect(Screen.width * 0.4f,Screen.height *  0.85f,Screen.width  * 0.2f,Screen.height  * 0.1236f), "Start") ){
    	gameLoaderScript.enabled = true;
		}
    }
}
