using UnityEngine;

public class GuitextureFadeout : MonoBehaviour {
	
	public float time;
	public float alpha;
	public float delay;
	
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// Moves a fraction of the way to clear each frame, so the fade slows as it goes and never
		// quite reaches zero. The time, alpha and delay fields are not read.
		guiTexture.color = Color.Lerp(guiTexture.color, Color.clear, Time.deltaTime);
	}
}
