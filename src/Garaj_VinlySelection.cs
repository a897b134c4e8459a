/*
 * Drives one vinyl slot in the garage. On enable it sets the price text and resets the scale. For
 * an unlocked item it then enlarges it to 1.2, removes the lock label and shows the icon at full
 * alpha, while locked icons are drawn at half alpha. Clicking equips unlocked items and index -1;
 * otherwise it records the index in ClickedVinly and opens the buy popup.
 */
using UnityEngine;

public class Garaj_VinlySelection : MonoBehaviour {

	public int			itemIndex;
	public GameObject	popupBuy;
	public GameObject	vinlyItem;
	public TextMesh 	priceLabel;
	
	public GameObject	lockLabel;
	public SpriteRenderer	vinlyIconRenderer;
	
	/// <summary>
	/// Only alpha differs between the two tints, so the sprite's own colors are kept in both
	/// states.
	/// </summary>
	private Color lockColor 	= new Color(1f, 1f, 1f, 0.5f);
	private Color unlockColor 	= new Color(1f, 1f, 1f, 1f);
	
	void OnEnable(){
		
		// These six indices are store products, so their price text comes from StoreScript using
		// the decal id mapped below.
		if(itemIndex == 1 || itemIndex == 5 || itemIndex == 6 || itemIndex == 7 || itemIndex == 17 || itemIndex == 19) {
			string storeIndex = _ConvertStoreIndex(itemIndex);
			if(priceLabel)
				priceLabel.text = StoreScript.GetPrice(storeIndex);
		}
		else if(itemIndex != -1 && priceLabel)
			priceLabel.text = PlayerManager.GetVinlyCost(itemIndex).ToString("0,000");
		
		if(itemIndex != -1){
			
			_NormalizeSizeSelf();
			
			if(PlayerManager.isVinlyUnlocked(itemIndex)){
				_EnlargeSelf();
				if(lockLabel)
					Destroy(lockLabel);
				vinlyIconRenderer.color = unlockColor;
			}
			else
				vinlyIconRenderer.color = lockColor;
		}
	}
	
	void OnClick(){
		if(itemIndex == -1)
			CustomizationsHandler.SetVinly(itemIndex);
		else{
			if(PlayerManager.isVinlyUnlocked(itemIndex))
				CustomizationsHandler.SetVinly(itemIndex);
			else{
				ClickedVinly.clickedVinly = itemIndex;
				ClickedVinly.isClickedVinlyActive = false;
				popupBuy.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Unlisted indices keep the default "decal01", the same id as index 1.
	/// </summary>
	private string _ConvertStoreIndex(int index) {
		string tempString = "decal01";
		switch (index) {
		case 1:
			tempString = "decal01";
			break;
		case 5:
			tempString = "decal04";
			break;
		case 6:
			tempString = "decal03";
			break;
		case 7:
			tempString = "decal02";
			break;
		case 17:
			tempString = "decal05";
			break;
		case 19:
			tempString = "decal06";
			break;
		default:
			break;
		}
		
		return tempString;
	}
	
	private void _EnlargeSelf(){
			
		vinlyItem.transform.localScale = Vector3.one * 1.2f;
	}
	
	private void _NormalizeSizeSelf(){
			
		vinlyItem.transform.localScale = Vector3.one;
	}
}
