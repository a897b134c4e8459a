/*
 * Shows driver 1 as locked or unlocked from saved progress. Awake reads the lock state and builds
 * the menu, putting an already unlocked logo straight into its final pose. OnEnable shows the
 * active or greyed buy button depending on money. When isLockedDriver is changed from outside,
 * Update rebuilds the menu once, saves driver 1 as open and disables itself.
 */
using UnityEngine;

public class LockedDriver1 : MonoBehaviour {
	
	public bool isLockedDriver;
	public GameObject driverLocked;
	public GameObject driverUnlocked;
	public GameObject lockLabel;
	public GameObject car;
	
	private bool previousDriverStatus;
	
	public Material lockedMaterial;
	public Material openMaterial;
	
	public Material unlockedPlakaMaterial;
	
	public Renderer carRenderer;
	public Renderer plakaRenderer;
	
	public LogoAnimation dayiLogo;
	
	public GameObject yesButton;
	public GameObject yesButtonDeactivated;
	
	private float finalYPosition = 5.3f;
	private float finalXScale = 0.55f;
	private float finalYScale = 0.55f;
	
	void Awake() {
		
		isLockedDriver = !PlayerManager.isDriver1Open();
		previousDriverStatus = isLockedDriver;
		setDriverMenu(true);
    }
	
	void OnEnable() {
		
		// The check is strict: with money 500 and a cost of 500, the greyed button shows.
		if(PlayerManager.GetMoney() > PlayerManager.GetDriver1Cost()){
			if(yesButton != null)
				yesButton.SetActive(true);
			if(yesButtonDeactivated != null)
				yesButtonDeactivated.SetActive(false);
		}
		else{
			if(yesButton != null)
				yesButton.SetActive(false);
			if(yesButtonDeactivated != null)
				yesButtonDeactivated.SetActive(true);
		}
	}
	
	void setDriverMenu(bool isCalledFromAwake) {
		
		if(isLockedDriver) {
			driverLocked.SetActive(true);
			driverUnlocked.SetActive(false);
			lockLabel.SetActive(true);
			carRenderer.material = lockedMaterial;
			plakaRenderer.material = lockedMaterial;
		}
		else {
			// The locked object is activated here but is destroyed at the end of this branch,
			// along with the lock label.
			driverLocked.SetActive(true);
			driverUnlocked.SetActive(true);
			carRenderer.material = openMaterial;
			plakaRenderer.material = unlockedPlakaMaterial;
			
			if(isCalledFromAwake) {
				
				Vector3 pos = dayiLogo.transform.localPosition;
				pos.y = finalYPosition;
				dayiLogo.transform.localPosition = pos;
				
				Vector3 scale = dayiLogo.transform.localScale;
				scale.x = finalXScale;
				scale.y = finalYScale;
				dayiLogo.transform.localScale = scale;
				
				// try to destroy self shake if it exists

				SelfShake shakeScript = dayiLogo.GetComponentInChildren<SelfShake>();
				if(shakeScript != null)
					Destroy(shakeScript);

				// try to destroy logo jump if it exists
				iTween jumpScript = dayiLogo.GetComponentInChildren<iTween>();
				if(jumpScript != null)
					Destroy(jumpScript);
				
				// Only the LogoAnimation component is destroyed; the logo object keeps its final
				// pose.
				Destroy(dayiLogo);
			}
			else dayiLogo.enabled = true;
			
			Destroy(lockLabel);
			Destroy(driverLocked);
		}
	}
	
	void Update() {
		if(previousDriverStatus != isLockedDriver) {
			
			setDriverMenu(false);
			previousDriverStatus = isLockedDriver;
			// Any change is saved as unlocked, whichever way the flag flipped.
			PlayerManager.setDriver1Open(true);
			
			this.enabled = false;
		}
	}
}
