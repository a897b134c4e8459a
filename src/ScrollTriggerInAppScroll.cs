/*
 * Holds a BuyButtonScript reference and has an empty mouse-down handler.
 */
using UnityEngine;

public class ScrollTriggerInAppScroll : MonoBehaviour
{
	public BuyButtonScript buyButton;


	void OnMouseDown ()
	{}
}
