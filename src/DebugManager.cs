/*
 * Sets a 60 fps target and disables screen sleep at Start. It then averages the per-frame rate
 * over each updateInterval and shows it with two decimals in its GUIText. RestartLevel destroys
 * the queued objects and loads scene 1 after 1.5 seconds.
 */
using UnityEngine;

public class DebugManager : MonoBehaviour
{
    public GameObject[] destroyingQueue;
    public float updateInterval;

    private float currentFPSRate = 0.0f;
    private float aggregatedFPSRate = 0.0f;
    private int framesInInterval =  0;
    private float timeleftFPS = 0.0f;

    void Awake ()
    {
    }

    void Start()
    {
        timeleftFPS = updateInterval;
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    // Update is called once per frame
    void Update ()
    {
        CalculateFPS();
       
	}

    void CalculateFPS()
    {
        // FPS calculation
        timeleftFPS -= Time.deltaTime;
        // Dividing timeScale by deltaTime gives the real rate; a paused frame reads as zero.
        aggregatedFPSRate += Time.deltaTime > 0f ? Time.timeScale / Time.deltaTime : 0f;
        framesInInterval++;

        //  If period is complete, compute current cps.
        if (timeleftFPS <= 0.0f)
        {
            // For example, 30 frames at 60 fps in a 0.5 s interval average to 60.00. An interval
            // of zero or less recomputes every frame.
            currentFPSRate = aggregatedFPSRate / framesInInterval;
            timeleftFPS = updateInterval;
            aggregatedFPSRate = 0.0f;
            framesInInterval = 0;
        }
    }

    void RestartLevel()
    {
        int size = destroyingQueue.Length;
        for (int i = 0; i < size; i++)
        {
            if (destroyingQueue[i] != null)
            {
                Destroy(destroyingQueue[i]);
            }
        }

        // Invoke finds the method by name, so renaming DLoadLevel breaks the delayed load.
        Invoke("DLoadLevel", 1.5f);
    }
    
    void DLoadLevel()
    {
        Application.LoadLevel(1);
    }

    void OnGUI()
    {        
        guiText.text = string.Format("{0:F2}",currentFPSRate);

    }
            
}
