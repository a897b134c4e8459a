/*
 * Shows driver 3 as locked or unlocked and switches it to unlocked once, when another script
 * clears isLockedDriver. Awake reads the open state from PlayerManager and copies it into
 * previousDriverStatus, so Update reacts only to a later change. Update then calls
 * setDriverMenu(false), saves the driver as open and disables this component. OnEnable picks which
 * yes button to show by comparing the player's money with the driver's cost.
 */
using UnityEngine;

public class LockedDriver3 : MonoBehaviour
{
	public bool isLockedDriver;
	public GameObject driverLocked;
	public GameObject driverUnlocked;
	public GameObject lockLabel;
	public GameObject car; 
	/// <summary>
	/// The lock value the menu currently shows; Update compares isLockedDriver against it to detect
	/// an unlock.
	/// </summary>
	bool previousDriverStatus;
	
	/// <summary>
	/// Resting pose for the logo, applied directly when the driver is already open at Awake so no
	/// animation plays.
	/// </summary>
	float finalYPosition = 5.3f;
	float finalXScale = 0.55f;
	float finalYScale = 0.55f;

	public Material lockedMaterial;
	public Material openMaterial;
	public Renderer carRenderer;

    public LogoAnimation neboLogo;

    public GameObject yesButton;
    public GameObject yesButtonDeactivated; 

	void Awake()
	{
        isLockedDriver = !PlayerManager.isDriver3Open();
		previousDriverStatus = isLockedDriver;
		setDriverMenu(true);
	}
	
	void OnEnable()
	{
		// The comparison is strict, so money equal to the cost still shows the deactivated button,
		// e.g. money 500 and cost 500.
		if(PlayerManager.GetMoney() > PlayerManager.GetDriver3Cost())
        {
            if(yesButton != null)
            {
                yesButton.SetActive(true);
            }

            if(yesButtonDeactivated != null)
            {
                yesButtonDeactivated.SetActive(false);
            }
        }
        else
        {
            if (yesButton != null)
            {
                yesButton.SetActive(false);
            }

            if (yesButtonDeactivated != null)
            {
                yesButtonDeactivated.SetActive(true);
            }
        }
	}
	
	/// <summary>
	/// isCalledFromAwake true means the driver was open on load, so the logo is snapped to its
	/// final pose and its animation components are removed; false means it was just unlocked, so
	/// LogoAnimation is enabled and plays.
	/// </summary>
	void setDriverMenu(bool isCalledFromAwake)
	{
		if(isLockedDriver)
		{
			driverLocked.SetActive(true);
			driverUnlocked.SetActive(false);
			lockLabel.SetActive(true);

			carRenderer.material = lockedMaterial;
		}
		else
		{
            driverLocked.SetActive(false);
			driverUnlocked.SetActive(true);

			carRenderer.material = openMaterial;

            if(isCalledFromAwake)
            {
                neboLogo.transform.localPosition = new Vector3(neboLogo.transform.localPosition.x, finalYPosition, neboLogo.transform.localPosition.z);
                neboLogo.transform.localScale = new Vector3(finalXScale, finalYScale, neboLogo.transform.localScale.z);

                SelfShake shake = neboLogo.GetComponentInChildren<SelfShake>();

                if(shake != null)
                {
                    Destroy(shake);
                }

                iTween tween = neboLogo.GetComponentInChildren<iTween>();

                if(tween != null)
                {
                   Destroy(tween);
                }

                Destroy(neboLogo);
            }
            else
            {
                neboLogo.enabled = true;
            }

            // The unlock is one-way: the objects the locked branch shows are destroyed here.
            Destroy(lockLabel);
			Destroy(driverLocked);
		}
	}

	void Update()
	{
		if(previousDriverStatus != isLockedDriver)
		{
			setDriverMenu(false);

			previousDriverStatus = isLockedDriver;
			// The first lock change counts as the unlock and is saved; disabling the component
			// stops further checks.
			PlayerManager.setDriver3Open(true);
			this.enabled = false;
		}
	}
}
