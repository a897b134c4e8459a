/*
 * A simpler jetpack slot with no price or -1 handling. Unlocked items show at 1.2 scale with the
 * unlock material and are equipped on click; for locked ones a click stores the index in
 * ClickedMissile.
 */
using UnityEngine;

public class JetpackSelection : MonoBehaviour {
	
	public int 			itemIndex;
	public GameObject	popupBuy;
	public GameObject	jetpackItem;
	
	public GameObject 	lockLabel;
	public GameObject	unlockMaterial;
	
	void OnEnable(){
		
		_NormalizeSizeSelf();
		
		if(PlayerManager.isMissileOpen(itemIndex)){
			_EnlargeSelf();
			Destroy(lockLabel);
			unlockMaterial.SetActive(true);
		}
	}
	
	void OnClick(){
	
		if(PlayerManager.isMissileOpen(itemIndex))
			CustomizationsHandler.SetJetpack(itemIndex);
		else{
			ClickedMissile.clickedMissile = itemIndex;
			ClickedMissile.isClickedMissileActive = false;
			// Clicking a locked item again closes the popup if it is open.
			popupBuy.SetActive(!popupBuy.activeInHierarchy);
		}
	}
	
	private void _EnlargeSelf(){
			
		jetpackItem.transform.localScale = Vector3.one * 1.2f;
	}
	
	private void _NormalizeSizeSelf(){
			
		jetpackItem.transform.localScale = Vector3.one;
	}
}
