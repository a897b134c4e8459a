/*
 * Enabling this object selects track id. It logs the choice through Flurry, plays the avatar's
 * select animation, updates the selected texture and GameManager, closes the track menu and plays
 * the track's sound if effects are on. It then opens the missile menu and deactivates itself.
 */
using UnityEngine;

public class MissileSelectionMenuButton : MonoBehaviour {
	public float delay;
	public GameObject missileSelectionMenu;
	
	float left;
	float top;
	float width;
	float height;
	public SelectedTexture selectedTrack;
	public TrackSelection trackSelection;
	public DriverAvatarAnim trackAnim;
	public int id;
	public bool isAvatar;
	public MenuSounds sound;
	float positionMagnitude = -1.0f;
	
	void OnEnable()
	{
		trigger();
	}
	
	
	public void trigger() {
	    FlurryCaller.FlurryLogEvent("Selected Track : " + id.ToString() , false);  
		trackAnim.SelectAnim();
		selectedTrack.SetSelectedTexture(id);
		GameManager.setSelectedTrack(id);
		
		trackSelection.killMenu();
		if(GameManager.IsSoundFxActive())
		{
			MenuSounds._Play(id);
		}
		missileSelectionMenu.SetActive(true);
		// Because it deactivates itself, the next SetActive(true) fires OnEnable and selects the
		// track again.
		this.gameObject.SetActive(false);
	}
}
