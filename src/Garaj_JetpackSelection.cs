/*
 * Drives one jetpack slot in the garage using the missile unlock and cost data. The price text is
 * set once in Start. Each enable resets the scale to 1.4; for an open item it then enlarges to
 * 1.45, removes the lock label and shows the unlock material. Clicking equips an open item, or
 * records it in ClickedMissile and opens the buy popup, while -1 is always equipped.
 */
using UnityEngine;

public class Garaj_JetpackSelection : MonoBehaviour {
	
	public int 			itemIndex;
	public GameObject	popupBuy;
	public GameObject	jetpackItem;
	public TextMesh 	priceLabel;
	
	public GameObject 	lockLabel;
	public GameObject	unlockMaterial;
	
	void Start(){
		if(itemIndex != -1 && priceLabel)
			priceLabel.text = PlayerManager.GetMissileCost(itemIndex).ToString("0,000");
	}
	
	void OnEnable(){
		
		if(itemIndex != -1){
			
			_NormalizeSizeSelf();
			
			if(PlayerManager.isMissileOpen(itemIndex)){
				_EnlargeSelf();
				Destroy(lockLabel);
				unlockMaterial.SetActive(true);
			}
		}
	}
	
	void OnClick(){
	
		if(itemIndex == -1)
			CustomizationsHandler.SetJetpack(itemIndex);
		else{
			
			if(PlayerManager.isMissileOpen(itemIndex))
				CustomizationsHandler.SetJetpack(itemIndex);
			else{
				ClickedMissile.clickedMissile = itemIndex;
				ClickedMissile.isClickedMissileActive = false;
				popupBuy.SetActive(true);
			}
		}
	}
	
	private void _EnlargeSelf(){
			
		jetpackItem.transform.localScale = Vector3.one * 1.45f;
	}
	
	private void _NormalizeSizeSelf(){
			
		jetpackItem.transform.localScale = Vector3.one *1.4f;
	}
}
