/*
 * Shows which customization of one type is selected. It reads the saved index for that type from
 * PlayerPrefs and hides every tick, then shows the tick at that index, or the empty tick when the
 * index is -1.
 */
using UnityEngine;

public class GarageSelectedCustomizationTick : MonoBehaviour {

	public GameObject[] ticks;
	public GameObject emptyTick;
	
	private int lastSelectedCustomization;
	private int selectedCustomization;
	
	public enum CustomizationType{
		Jetpack,
		Horn,
		Vinly
	}
	public CustomizationType type;
	
	string jetpackString = "selectedJetpack";
	string hornString = "selectedHorn";
	string vinlyString = "selectedVinly";
	
	void OnEnable()
	{
		_UpdateTick();
	}
	
	public void UpdateTick()
	{
		_UpdateTick();
	}
	
	private void _UpdateTick()
	{
		switch(type)
		{
		case CustomizationType.Jetpack: selectedCustomization = PlayerPrefs.GetInt(jetpackString);
			break;
		case CustomizationType.Horn: selectedCustomization = PlayerPrefs.GetInt(hornString);
			break;
		case CustomizationType.Vinly: selectedCustomization = PlayerPrefs.GetInt(vinlyString);
			break;
		}
		
		foreach(GameObject go in ticks)
		{
			go.SetActive(false);
		}
		emptyTick.SetActive(false);
		
		// A missing key reads as 0, so the first tick shows; any other saved index must fall
		// within the ticks array.
		if(selectedCustomization == -1)
		{
			emptyTick.SetActive(true);
		}
		else
		{
			ticks[selectedCustomization].SetActive(true);
		}
	}
	
}
