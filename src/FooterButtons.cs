/*
 * Slides a footer button up into place once. Awake records the button's local position and drops
 * it by 2 units. Start then runs a coroutine that lerps it back over about one second, in steps
 * separated by 0.01-second waits.
 */
using UnityEngine;
using System.Collections;

public class FooterButtons : MonoBehaviour
{
	Vector3 buttonPosCurrent;
	Vector3 buttonPosOriginal;
	/// <summary>
	/// For example, a button at local y -3 starts at y -5.
	/// </summary>
	Vector3 disorientation = new Vector3(0,-2,0);

	float timeCur = 0;
	float time = 1f;
	void Awake()
	{
		FooterDisorient();
	}

	void Start()
	{
		StartCoroutine(_RepositionButton());
	}
	void FooterDisorient()
	{
		buttonPosOriginal = gameObject.transform.localPosition;
		gameObject.transform.localPosition += disorientation;
		buttonPosCurrent = gameObject.transform.localPosition; 
	}

	IEnumerator _RepositionButton()
	{
		while (timeCur < time)
		{
			timeCur += Time.deltaTime;
			// timeCur/time reaches or passes 1; Lerp clamps, so it ends exactly at the original.
			gameObject.transform.localPosition = Vector3.Lerp(buttonPosCurrent, buttonPosOriginal, (timeCur/time));
			yield return new WaitForSeconds(0.01f);
		}
	}
}
