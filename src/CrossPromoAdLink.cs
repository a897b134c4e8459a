/*
 * On mouse down, opens the stored address, hides this object and restores the menu and footer
 * panels.
 */
using UnityEngine;

public class CrossPromoAdLink : MonoBehaviour
{
	public string crossPromoAdress;

	public GameObject MenuPanel;
	public GameObject FooterPanel;
	void OnMouseDown()
	{
		Debug.Log("Show URL");
		Application.OpenURL(crossPromoAdress);
		gameObject.SetActive(false);
		MenuPanel.SetActive(true);
		FooterPanel.SetActive(true);
	}
}
