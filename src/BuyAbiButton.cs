/*
 * On click, asks the BuyAbi singleton to buy with the method chosen in the inspector.
 */
using UnityEngine;

public class BuyAbiButton : MonoBehaviour
{
	public BuyAbi.BuyMethods buyMethod;
	void OnClick()
	{
		Singleton<BuyAbi>.Instance.BuyAbiWith(buyMethod);
	}
}
