/*
 * On-screen horn pedal. Awake makes it usable only when a horn is selected and horns remain, and
 * switches the sprite, collider and count text to match; the same check reruns after each use.
 * Pressing shows the pressed sprite and blocks the jetpack, and releasing restores it, fires the
 * horn and spends one horn. Start places the button for the active control mode.
 */
using UnityEngine;

public class HornUseButton : MonoBehaviour {
	
	
	public Sprite HornPedal;
	public Sprite HornPedalOver;
	public Sprite HornPedalDeactv;
	public SpriteRenderer sRenderer;
	public TextMesh hornLeftText;
	
	bool isHornUsable;
	
	public TargetDevicePositionChanger scriptToEnable;
	
	public  Vector3 touchControlPos; 
	public  Vector3 gyroControlPos;
	
	void Awake()
	{
		int hornIndex = GameManager.getSelectedHorn();
		
		if(hornIndex == -1)
		{
			isHornUsable = false;
			sRenderer.sprite = HornPedalDeactv;
			collider.enabled = false;
			hornLeftText.renderer.enabled = false;
		}
		else
		{
			int curHornAmount = HornManager.GetCurrentHornAmount();
			if(curHornAmount <= 0)
			{
				isHornUsable = false;
				sRenderer.sprite = HornPedalDeactv;
				collider.enabled = false;
				hornLeftText.renderer.enabled = false;
			}
			else
			{
				isHornUsable = true;
				sRenderer.sprite = HornPedal;
				collider.enabled = true;
				hornLeftText.renderer.enabled = true;
			}
		}
	}
	void Start()
	{
		HornCurrentAmountLabel.RenewHornAmount();
		
		if( GameManager.GetControlMode() == GameManager.ControlMode.cButton)
		{
			transform.position = touchControlPos;
		}
		else
		{
			transform.position = gyroControlPos;
		}
		
		if(scriptToEnable)
			scriptToEnable.enabled = true;
	}
	
	void OnMouseDown(){
		// Both press and release ignore input while the game is paused or after the vehicle has
		// crashed.
		if(isHornUsable && !GameManager.isGamePaused && !SimpleCarController.instance.crashed)
		{
			sRenderer.sprite = HornPedalOver;
			
			HornActivator.SetCanUseJetpack(false);
		}
	}
	
	void OnMouseUp()
	{
		if(isHornUsable && !GameManager.isGamePaused && !SimpleCarController.instance.crashed)
		{
			sRenderer.sprite = HornPedal;
			
			HornActivator.SetCanUseJetpack(true);
			_UseHorn();
		}
	}
	
	private void _UseHorn()
	{
		HornActivator.ActivateHorn();
		HornManager.UseHorn();
		sRenderer.sprite = HornPedal;
		
		_CheckHornCountLeft();
	}
	
	private void _CheckHornCountLeft()
	{
		// Rerunning Awake disables the pedal once the count drops to zero.
		Awake();
	}	
}
