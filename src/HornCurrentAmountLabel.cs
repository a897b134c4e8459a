/*
 * Displays the current horn count from HornManager. It writes to the UILabel when one is assigned
 * and otherwise to a TextMesh on the same object; the static RenewHornAmount refreshes the latest
 * instance.
 */
using UnityEngine;

public class HornCurrentAmountLabel : MonoBehaviour {
	
	public static HornCurrentAmountLabel instance;
	
	TextMesh text;
	
	public UILabel label;
	
	void Awake () 
	{
		instance = this;
		
		if(!label)
		{
			text = GetComponent<TextMesh>();
		}
	}
	
	void Start()
	{
		_RenewHornAmount();
	}
	
	public static void RenewHornAmount()
	{
		if(instance)
			instance._RenewHornAmount();
	}
	
	private void _RenewHornAmount()
	{
		if(label)
		{
			label.text = HornManager.GetCurrentHornAmount().ToString();
		}
		else
		{
			text.text = HornManager.GetCurrentHornAmount().ToString();
		}
	}
	
}
