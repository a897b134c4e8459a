/*
 * Keeps driver 0 shown as unlocked. Awake forces isLockedDriver to false, applies the open
 * materials, puts the logo straight into its final pose, and removes its shake, tween and
 * LogoAnimation components. If isLockedDriver later changes, Update reruns the menu setup without
 * the Awake branch, saves driver 0 as open and disables this script.
 */
using UnityEngine;

public class LockedDriver0 : MonoBehaviour {
	
	public bool isLockedDriver;
	public GameObject driverUnlocked;
	public GameObject car;
	
	private bool previousDriverStatus;
	
	public Material lockedMaterial;
	public Material openMaterial;
	
	public Material unlockedPlakaMaterial;
	
	public Renderer carRenderer;
	public Renderer plakaRenderer;
	
	public LogoAnimation genclogo;
	
	/// <summary>
	/// The final logo pose is y 5.3 with x and y scale 0.55, set directly instead of animated.
	/// </summary>
	private float finalYPosition = 5.3f;
	private float finalXScale = 0.55f;
	private float finalYScale = 0.55f;
	
	void Awake() {
		
		isLockedDriver = false;
		previousDriverStatus = isLockedDriver;
		setDriverMenu(true);
    }
	
	void setDriverMenu(bool isCalledFromAwake) {
		driverUnlocked.SetActive(true);
		carRenderer.material = openMaterial;
		plakaRenderer.material = unlockedPlakaMaterial;
		
		if(isCalledFromAwake) {
			
			Vector3 pos = genclogo.transform.localPosition;
			pos.y = finalYPosition;
			genclogo.transform.localPosition = pos;
			
			Vector3 scale = genclogo.transform.localScale;
			scale.x = finalXScale;
			scale.y = finalYScale;
			genclogo.transform.localScale = scale;
			
			// try to destroy self shake if it exists
			SelfShake shakeScript = gameObject.GetComponentInChildren<SelfShake>();
			if(shakeScript != null)
				Destroy(shakeScript);
			
			// try to destroy logo jump if it exists
			iTween jumpScript = gameObject.GetComponentInChildren<iTween>();
			if(jumpScript != null)
				Destroy(jumpScript);
			
			// This destroys only the LogoAnimation component; the logo object stays where it was
			// placed.
			Destroy(genclogo);
		}
		else genclogo.enabled = true;
	}
	
	void Update() {
		if(previousDriverStatus != isLockedDriver) {
			
			setDriverMenu(false);
			previousDriverStatus = isLockedDriver;
			PlayerManager.setDriver0Open(true);
			
			this.enabled = false;
		}
	}
}
