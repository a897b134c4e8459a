/*
 * Turns press and release events into showing or hiding a target object, and shows a pressed
 * sprite while held. The normal sprite is captured in Awake, so the renderer must be assigned or
 * found on this object by then. With delayed triggering, each enable blocks presses for one
 * second. TriggerFromScrollView lets a scroll view relay presses by hand.
 */
using UnityEngine;

public class ButtonTriggerScript : MonoBehaviour
{
	public GameObject TriggerObject;
	public bool ShouldActivate = true;
	public Sprite onPressTexture;
	Sprite normalTexture;
	public SpriteRenderer sRenderer;
	public bool shouldDelayTrigger = false;
	bool isTriggerActive = true;

	void Awake()
	{
		if (!sRenderer)
		{
			sRenderer = GetComponent<SpriteRenderer>();
		}
		
		if (sRenderer)
		{
			normalTexture = sRenderer.sprite;
		}
	}

	void OnEnable()
	{
		if (shouldDelayTrigger)
		{
			isTriggerActive = false;
			Invoke("_ActivateTrigger", 1f);
		}
		if (sRenderer)
		{
			sRenderer.sprite = normalTexture;
		}
	}

	void _ActivateTrigger()
	{
		isTriggerActive = true;
	}
	
	public void TriggerFromScrollView(bool isDown)
	{
		if (sRenderer)
		{
			sRenderer.sprite = onPressTexture;
		}
		OnPress(isDown);
	}
	
	void OnPress(bool isDown)
	{
		if (isTriggerActive)
		{
			// Only a release acts on the target, and ShouldActivate picks whether it is shown or
			// hidden.
			if (isDown == false)
			{
				if (sRenderer)
				{
					sRenderer.sprite = normalTexture;
				}
				
				if (ShouldActivate)
				{
					TriggerObject.SetActive(true);
				}
				else
				{
					TriggerObject.SetActive(false);
				}
			}
			else
			{
				if (sRenderer)
				{
					sRenderer.sprite = onPressTexture;
				}
			}
		}
	}
}
