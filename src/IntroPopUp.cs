/*
 * Shown only on first launch; once disabled it clears that flag and destroys itself.
 */
using UnityEngine;

public class IntroPopUp : MonoBehaviour {

	void Awake() {
		if( !PlayerManager.isGameFirstLaunched())
			Destroy(this.gameObject);
	}
	
	void OnDisable() {
		PlayerManager.setIsFirstLaunch(false);
		Destroy(this.gameObject);
	}
}
