/*
 * Static access point for the horn attached under the vehicle. Firing spawns a horn wave that
 * moves at six times the vehicle's velocity and is destroyed after 5 s, and plays the selected
 * horn sound. It also owns the canUseJetpack flag, which firing or DisableJetPackUse clears
 * briefly before a delayed Invoke restores it.
 */
using UnityEngine;

public class HornActivator : MonoBehaviour {
	
	public static HornActivator instance;
	
	public GameObject hornWave;
	 
	Rigidbody vehicleRigidbody;
	
	bool canUseJetpack;
	
	void Awake()
	{
		// The parent object must carry the Rigidbody whose velocity the wave takes on.
		vehicleRigidbody = transform.parent.gameObject.rigidbody;
		
		instance = this;
		canUseJetpack = true;
	}
	
	public static void ActivateHorn()
	{
		instance._ActivateHorn();
	}
	
	private void _ActivateHorn()
	{
		if(!GameManager.isGamePaused)
		{
			canUseJetpack = false;
			GameObject wave = Instantiate(hornWave, transform.position, Quaternion.identity) as GameObject;
			wave.rigidbody.velocity = vehicleRigidbody.velocity * 6;
			Destroy(wave, 5);
			HornSoundManager.PlayHornSound();
			Invoke("_EnableJetpackUse",0.4f);
		}
	}
	
	public static void SetCanUseJetpack(bool canUseJ)
	{
		instance.canUseJetpack = canUseJ;
	}
	
	public static bool CanUseJetpack()
	{
		if(instance)
			return instance.canUseJetpack;
		else
			return false;
	}
	
	public static void DisableJetPackUse()
	{
		instance._DisableJetPackUse();
	}
	
	private void _DisableJetPackUse()
	{
		canUseJetpack = false;
		Invoke("_EnableJetpackUse",0.2f);
	}
	
	private void _EnableJetpackUse()
	{
		canUseJetpack = true;
	}
	
}
