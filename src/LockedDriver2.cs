/*
 * Shows driver 2 as locked or unlocked from saved progress. Awake reads the lock state and builds
 * the menu, putting an already unlocked logo straight into its final pose. OnEnable shows the
 * active or greyed buy button depending on money. When isLockedDriver is changed from outside,
 * Update rebuilds the menu once, saves driver 2 as open and disables itself.
 */
using UnityEngine;

public class LockedDriver2 : MonoBehaviour {
	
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
	
	public LogoAnimation kralLogo;
	
	public GameObject yesButton;
	public GameObject yesButtonDeactivated;
	
	private float finalYPosition = 5.3f;
	private float finalXScale = 0.55f;
	private float finalYScale = 0.55f;
	
	void Awake() {
		
		isLockedDriver = !PlayerManager.isDriver2Open();
		previousDriverStatus = isLockedDriver;
		setDriverMenu(true);
    }
	
	void OnEnable() {
		
		// The check is strict: money equal to the cost, say 800 and 800, leaves the greyed button
		// showing.
		if(PlayerManager.GetMoney() > PlayerManager.GetDriver2Cost()){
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
			// The locked object is hidden here, then destroyed at the end of this branch together
			// with the lock label.
			driverLocked.SetActive(false);
			driverUnlocked.SetActive(true);
			carRenderer.material = openMaterial;
			plakaRenderer.material = unlockedPlakaMaterial;
			
			if(isCalledFromAwake) {
				
				Vector3 pos = kralLogo.transform.localPosition;
				pos.y = finalYPosition;
				kralLogo.transform.localPosition = pos;
				
				Vector3 scale = kralLogo.transform.localScale;
				scale.x = finalXScale;
				scale.y = finalYScale;
				kralLogo.transform.localScale = scale;
				
				// try to destroy self shake if it exists
				SelfShake shakeScript = kralLogo.GetComponentInChildren<SelfShake>();
				if(shakeScript != null)
					Destroy(shakeScript);
				
				// try to destroy logo jump if it exists
				iTween jumpScript = kralLogo.GetComponentInChildren<iTween>();
				if(jumpScript != null)
					Destroy(jumpScript);
				
				// Only the LogoAnimation component is destroyed; the logo object keeps its final
				// pose.
				Destroy(kralLogo);
			}
			else kralLogo.enabled = true;
			
			Destroy(lockLabel);
			Destroy(driverLocked);
		}
	}
	
	void Update() {
		if(previousDriverStatus != isLockedDriver) {
			
			setDriverMenu(false);
			previousDriverStatus = isLockedDriver;
			// Any change is saved as unlocked, whichever way the flag flipped.
			PlayerManager.setDriver2Open(true);
			
			this.enabled = false;
		}
	}
}
