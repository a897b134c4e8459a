/*
 * On click, plays the last recorded video if there is one, otherwise opens Everyplay's view.
 */
using UnityEngine;

public class EveryplayButton : MonoBehaviour
{
	void OnClick()
	{
		EveryplayHandler.EveryplayPlayRecordedVideo();
	}
}
