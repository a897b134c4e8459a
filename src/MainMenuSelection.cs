/*
 * Returns from the track selection menu to the main menu, either on a click message or when Escape
 * is pressed once delay seconds have passed since the object was enabled. Trigger plays the click
 * sound, plays the avatar's deselect animation, brings MenuScript back and swaps which menu object
 * is active.
 */
using UnityEngine;

public class MainMenuSelection : MonoBehaviour {
	public Transform scene;
	public Texture onPressTexture;
	public GUISkin skin;
	public float delay;
	public int GUIDepth;
	public GameObject mainMenu;
	public GameObject trackSelectionMenu;
	public MenuScript menuScript;
	public TrackSelection trackSelection;
	public DriverAvatarAnim driverAnim;

	float left;
	float top;
	float width;
	float height;

	float startingTime;
    public AudioSource buttonClick;
	
	void OnEnable()
	{
		startingTime = Time.time;
	}
	
	// Use this for initialization
	void Start () {
		width = transform.localScale.x * Screen.width;
		height = transform.localScale.y * Screen.height;
		
		// Position is treated as a fraction of the screen, and top is flipped because GUI y grows
		// downward.
		left = (transform.localPosition.x +  transform.parent.transform.position.x)*Screen.width - width/2.0f;
		top = Screen.height - (transform.localPosition.y + transform.parent.transform.position.y )*Screen.height - height/2.0f;
	}
	
	void Update()
	{
		// The delay restarts every time the object is enabled.
		if(Time.time - startingTime > delay)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
				Trigger();	
		}
	}
	
	void OnClick()
	{
		Trigger();	
	}
	
	void Trigger()
	{
        if(buttonClick)
        {
            buttonClick.Play();
        }
		driverAnim.DeselectAnim();
		menuScript.resurrectMenu();
		mainMenu.SetActive(true);
		// The track menu is killed before its object is deactivated.
		trackSelection.killMenu();
		trackSelectionMenu.SetActive(false);
	}
}
