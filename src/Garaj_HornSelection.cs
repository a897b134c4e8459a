/*
 * Drives one horn slot in the garage. On enable it fills the price label and applies the locked or
 * unlocked look. On click it equips an unlocked horn, or stores the index in ClickedHorn and opens
 * the buy popup for a locked one. Index -1 skips pricing and lock handling, and on click it is
 * equipped without a sound.
 */
using UnityEngine;

public class Garaj_HornSelection : MonoBehaviour {

	public int					itemIndex;
	public GameObject			popupBuy;
	public GameObject			hornItem;
	public TextMesh 			priceLabel;
	
	public GameObject			lockLabel;
	public MaterialChangerLock	materialChanger;
	
	void OnEnable(){
	
		// These four indices are sold through the store, so the label shows StoreScript's price
		// for the mapped product id rather than a coin cost.
		if(itemIndex == 3 || itemIndex == 7 || itemIndex == 9 || itemIndex == 13) {
			string storeIndex = _ConvertStoreIndex(itemIndex);
			if(priceLabel)
				priceLabel.text = StoreScript.GetPrice(storeIndex);
		}
		else if(itemIndex != -1 && priceLabel)
			priceLabel.text = PlayerManager.GetHornCost(itemIndex).ToString("0,000");
		
		if(itemIndex != -1){
			
			// Scale is reset before the unlock check, so a slot that is shown again starts at 1
			// and only reaches 1.2 if it is unlocked.
			_NormalizeSizeSelf();
			
			if(PlayerManager.isHornUnlocked(itemIndex)){
				_EnlargeSelf();
				if(lockLabel){
					Destroy(lockLabel);
				}
				materialChanger.UnlockMaterial();
			}
			else
				materialChanger.LockMaterial();
		}
		
	}
	
	void OnClick(){
		if(itemIndex == -1)
			CustomizationsHandler.SetHorn(itemIndex);
		else{
			if(PlayerManager.isHornUnlocked(itemIndex))
				CustomizationsHandler.SetHorn(itemIndex);
			else{
				ClickedHorn.clickedHorn = itemIndex;
				ClickedHorn.isClickedHornActive = false;
				popupBuy.SetActive(true);
			}
			
			HornSoundManager.PlayHornSound(itemIndex);
		}
	}
	
	/// <summary>
	/// Any index not listed falls back to "h01", the same product as index 7.
	/// </summary>
	private string _ConvertStoreIndex(int index) {
		string tempString = "h01";
		switch (index) {
		case 3:
			tempString = "h03";
			break;
		case 7:
			tempString = "h01";
			break;
		case 9:
			tempString = "h02";
			break;
		case 13:
			tempString = "h04";
			break;
		default:
			break;
		}
		return tempString;
	}
	
	private void _EnlargeSelf(){
			
		hornItem.transform.localScale = Vector3.one * 1.2f;
	}
	
	private void _NormalizeSizeSelf(){
			
		hornItem.transform.localScale = Vector3.one;
	}
}
