/*
 * On mouse down, runs the current prize offer through the prize handler.
 */
using UnityEngine;

public class EveryplayPrizePanelClick : MonoBehaviour
{
	void OnMouseDown()
	{
		EveryplayPrizeHandler.ClickedPrizePanel();
	}
}
