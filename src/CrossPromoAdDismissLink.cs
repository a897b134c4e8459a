/*
 * On click, hides the promo panel and shows the menu and footer panels again.
 */
using UnityEngine;

public class CrossPromoAdDismissLink : MonoBehaviour
{
	public GameObject PromoPanel;
	public GameObject MenuPanel;
	public GameObject FooterPanel;
	void OnClick()
	{
		Debug.Log("Disable Ad");
		PromoPanel.SetActive(false);
		MenuPanel.SetActive(true);
		FooterPanel.SetActive(true);
	}
}
