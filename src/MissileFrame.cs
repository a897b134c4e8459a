/*
 * A missile selection button. Every frame it shows onPressTexture or its standard texture
 * depending on whether triggerObject is active, and it recomputes its screen rectangle when its
 * transform moves. OnGUI draws an invisible GUI button over that rectangle once delay has passed
 * since the last recalculation. A click, or being enabled while this missile is the stored
 * selection, calls trigger, which records the choice, shows triggerObject and hides the texture.
 */
using UnityEngine;

public class MissileFrame : MonoBehaviour {
	public Texture onPressTexture;
	public GUISkin skin;
	public float delay;
	public int GUIDepth;
	public GameObject triggerObject;
	
	protected float left;
	protected float top;
	protected float width;
	protected float height;
	
	protected Texture standardTexture;
	protected float startingTime;

	protected Texture2D hoverTexture;
	public int missileId;
    public AudioSource buttonClick;
	
	// Use this for initialization
	void Awake () {
		if(guiTexture)
			standardTexture = guiTexture.texture;
	}
	
	void OnEnable()
	{
		if(GameManager.isGameSessionOpenedBefore && GameManager.getSelectedMissile() == missileId){
			trigger();
		}
	}

	/// <summary>
	/// Starts at -1, which no magnitude can equal, so the first ButtonProperties always computes
	/// the position.
	/// </summary>
	protected float positionMagnitude = -1.0f;
	public virtual void ButtonProperties(){
		if(onPressTexture && triggerObject) 
		{
			if(triggerObject.activeInHierarchy) 
			{
				guiTexture.texture = onPressTexture;
				hoverTexture = onPressTexture as Texture2D;
			}
			else
			{
				guiTexture.texture = standardTexture;
				hoverTexture = standardTexture as Texture2D;
			}
		}
		// A move is detected by a change in the distance from the world origin.
		if(positionMagnitude != transform.position.magnitude){
			CalculateButtonPosition();
			positionMagnitude = transform.position.magnitude;
		}
	}
	
	// Update is called once per frame
	void Update () {
		ButtonProperties();
	}
	
	void CalculateButtonPosition(){
		// Resetting startingTime keeps the button unclickable for delay seconds after each move.
		startingTime = Time.time;
		
		width = transform.localScale.x * Screen.width;
		height = transform.localScale.y * Screen.height;
		
		// Example: a scale of 0.2 on a 960-wide screen gives width 192; a combined x of 0.5 gives
		// left = 480 - 96 = 384.
		left = (transform.localPosition.x +  transform.parent.transform.position.x)*Screen.width - width/2.0f;
		top = Screen.height - (transform.localPosition.y + transform.parent.transform.position.y )*Screen.height - height/2.0f;
	}
	
	void OnGUI()
	{
			GUI.skin = skin;
			// The hover background uses the current texture, so hovering shows the same image.
			GUI.skin.button.hover.background = hoverTexture;
			GUI.depth = GUIDepth;
			
			if(Time.time - startingTime > delay)
			{
				if(GUI.Button(new Rect(left,top,width,height), string.Empty))
				
					trigger();
			}
	}

	public virtual void trigger()
	{
        ClickedMissile.isClickedMissileActive = true;
		bool isClicked = false;
		// isClicked is true only when a different missile becomes selected, so a repeated click
		// makes no sound.
		if(ClickedMissile.clickedMissile != missileId)
			isClicked = true;
		ClickedMissile.clickedMissile = missileId;
		GameManager.setSelectedMissile(missileId);

		if(triggerObject != null)
		{
			if(buttonClick != null && isClicked){
				buttonClick.Play();
			}
			triggerObject.SetActive(true);
			gameObject.guiTexture.enabled = false;
		}
		
	}
}
