using UnityEngine;

/// <summary>
/// Facebook share.
/// 
/// This script is used as a bridge to create event when Facebook Share button is clicked. Object
/// will invoke the object and pass it to the other script. 
/// </summary>
public class FacebookShare : MonoBehaviour {
	public FacebookTwitterManager fbManager;
	
	/// <summary>
	/// Enabling this object shares once. It then disables itself so the next enable shares again.
	/// </summary>
	void OnEnable () {
		fbManager.ShareForShare();
		gameObject.SetActive(false);
	}
	

}
