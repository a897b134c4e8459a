/*
 * Does the same for track 2 as the track 1 script: Awake reads PlayerManager.isTrack2Open and
 * builds the locked or unlocked view. OnEnable offers the active yes button only while lockLabel
 * exists and the money is above the track's cost. Update turns the first change of isLockedTrack
 * into an unlocked view and saves the track as open, while staying enabled afterwards.
 */
using UnityEngine;

public class LockedTrack2 : MonoBehaviour {
	public bool isLockedTrack;
	public GameObject guiBGLocked;
	public GameObject guiBGUnlocked;
    	public LogoAnimation onTheTabela;
	public GameObject lockLabel;
	bool previousTrackStatus;

    public GameObject yesButton;
    public GameObject yesButtonDeactivated; 
	
	void Awake()
	{
        isLockedTrack = !PlayerManager.isTrack2Open();
        previousTrackStatus = isLockedTrack;
		SetTrackMenu(true);
	}
	
	void OnEnable()
	{
		// lockLabel is destroyed on unlock, so this check stands in for "still locked".
		if(lockLabel)
		{
			// Money equal to the cost is not enough; it must be strictly greater.
			if(PlayerManager.GetMoney() > PlayerManager.GetTrack2Cost())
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

            // Snap without animation on load; animate with LogoAnimation when unlocked during
            // play.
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

			// Removing these makes the unlock permanent for this scene.
			Destroy(lockLabel);
			Destroy(guiBGLocked);
		}
	}
	
	void Update()
	{
		if(previousTrackStatus != isLockedTrack)
		{
			SetTrackMenu(false);
			previousTrackStatus = isLockedTrack;
			PlayerManager.setTrack2Open(true);
		}
	}
}
