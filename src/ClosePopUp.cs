/*
 * On click, deactivates the assigned popup's game object.
 */
using UnityEngine;

public class ClosePopUp : MonoBehaviour
{
	public Transform popup;
	void OnClick()
	{
		popup.gameObject.SetActive(false);
	}
}
