/*
 * Switches driver 4 between its locked and unlocked parts in the same way as driver 3, but without
 * a logo, lock label or yes-button handling. Awake reads PlayerManager.isDriver4Open, and the
 * first change to isLockedDriver makes Update show the unlocked parts, save the driver as open and
 * disable itself.
 */
using UnityEngine;

public class LockedDriver4 : MonoBehaviour
{
	public bool isLockedDriver;
	public GameObject driverLocked;
	public GameObject driverUnlocked;
    public GameObject car;
	bool previousDriverStatus;
	
	float finalYPosition = 5.3f;
	float finalXScale = 0.55f;
	float finalYScale = 0.55f;

	public Material lockedMaterial;
	public Material openMaterial;
	public Renderer carRenderer;

    public GameObject yesButton;
    public GameObject yesButtonDeactivated; 

	void Awake()
	{
        isLockedDriver = !PlayerManager.isDriver4Open();
		previousDriverStatus = isLockedDriver;
		setDriverMenu(true);
	}
	
	void setDriverMenu(bool isCalledFromAwake)
	{
		if(isLockedDriver)
		{
			driverLocked.SetActive(true);
			driverUnlocked.SetActive(false);

			carRenderer.material = lockedMaterial;
		}
		else
		{
            driverLocked.SetActive(false);
			driverUnlocked.SetActive(true);

			carRenderer.material = openMaterial;

			// driverLocked is destroyed, so once unlocked the driver can't return to the locked
			// look in this scene.
			Destroy(driverLocked);
		}
	}

	void Update()
	{
		if(previousDriverStatus != isLockedDriver)
		{
			setDriverMenu(false);

			previousDriverStatus = isLockedDriver;
			PlayerManager.setDriver4Open(true);
			this.enabled = false;
		}
	}
}
