/*
 * Shows track 1 as locked or unlocked. Awake reads PlayerManager.isTrack1Open, and the view
 * switches to unlocked when isLockedTrack later changes. Unlike the driver scripts, Update stays
 * enabled after the change. The unlock destroys lockLabel and guiBGLocked, and OnEnable sets the
 * yes buttons only while lockLabel still exists, so after an unlock they are left as they were.
 */
using UnityEngine;

public class LockedTrack1 : MonoBehaviour {
	public bool isLockedTrack;
	public GameObject guiBGLocked;
	public GameObject guiBGUnlocked;
    	public LogoAnimation onTheTabela;
	public GameObject lockLabel;
	public GameObject missileMenuButton;
	bool previousTrackStatus;

    public GameObject yesButton;
    public GameObject yesButtonDeactivated; 
	
	void Awake()
	{
        isLockedTrack = !PlayerManager.isTrack1Open();
		previousTrackStatus = isLockedTrack;
		SetTrackMenu(true);
	}

	void OnEnable()
	{
		// A destroyed object tests false in Unity, so this block runs only while the track is
		// still locked.
		if(lockLabel)
		{
			// Strict comparison: money equal to the cost shows the deactivated button.
			if(PlayerManager.GetMoney() > PlayerManager.GetTrack1Cost())
            {
				yesButton.SetActive(true);
				yesButtonDeactivated.SetActive(false);
			}
            else
            {
				yesButton.SetActive(false);
				yesButtonDeactivated.SetActive(true);
			}
		}
	}
	
	void SetTrackMenu(bool isCalledFromAwake)
	{
		if(isLockedTrack)
		{
			guiBGUnlocked.SetActive(false);
			guiBGLocked.SetActive(true);
			lockLabel.SetActive(true);
		}
		else
		{
			guiBGUnlocked.SetActive(true);
			guiBGLocked.SetActive(false);
            
            // On load only the logo's height is snapped to onTheTabela.finalYPosition (its scale
            // is not changed) and its animations are removed; a runtime unlock instead enables
            // LogoAnimation so it plays.
            if(isCalledFromAwake)
            {
                onTheTabela.transform.localPosition = new Vector3(onTheTabela.transform.localPosition.x, onTheTabela.finalYPosition, onTheTabela.transform.localPosition.z);

                SelfShake shake = gameObject.GetComponentInChildren<SelfShake>();

                if(shake != null)
                {
                    Destroy(shake);
                }

                iTween tween = gameObject.GetComponentInChildren<iTween>();

                if(tween != null)
                {
                   Destroy(tween);
                }

                Destroy(onTheTabela);
            }
            else
            {
                onTheTabela.enabled = true;
            }

			Destroy(lockLabel);
			Destroy(guiBGLocked);
		}
	}
	
	void Update()
	{
		if(previousTrackStatus != isLockedTrack)
		{
			// The menu is updated before the new state is stored; the track is saved as open every
			// time the flag differs.
			SetTrackMenu(false);
			previousTrackStatus = isLockedTrack;
			PlayerManager.setTrack1Open(true);
		}
	}
}
