using UnityEngine;

/// <summary>
/// Info text ad remove.
/// 
/// Removes this object when ads are not shown.
/// </summary>
public class InfoTextAdRemove : MonoBehaviour {

	void OnEnable () {
		// GetInt returns 0 for a missing key, so an unset flag also removes this.
		if (PlayerPrefs.GetInt("ShouldShowAds") == 0)
			Destroy(gameObject);
	}
}
