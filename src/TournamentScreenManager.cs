/*
 * Switches the tournament screen's panels. It starts on the login panel with the prize shown
 * locked, and moves to the standard panel after Facebook login. It shows the locked or unlocked
 * prize objects and material depending on whether more friends are needed.
 */
using UnityEngine;

public class TournamentScreenManager : Singleton<TournamentScreenManager> {

	public GameObject prize1;
	public GameObject prize2;
	public GameObject prize3;
	public GameObject prizeabi;
	public GameObject LoginScreen;
	public GameObject StandartScreen;
	public GameObject FriendsNeeededScreen;
	public GameObject PrizeLocked;
	public GameObject PrizeUnLocked;
	public Material LockedMaterial;
	public Material UnLockedMaterial;
	public Renderer DolmusRenderer;

	void Awake(){
		ControlAbiBought();

		PrizeLocked.SetActive(true);
		PrizeUnLocked.SetActive(false);
		DolmusRenderer.material = LockedMaterial;

		LoginScreen.SetActive(true);
	}

	public void FBLoginComplete(){
		LoginScreen.SetActive(false);
		StandartScreen.SetActive(true);
	}

	public void ControlAbiBought(){
		// When driver 4 is already open, prize1 is shown in place of prizeabi.
		if(PlayerManager.isDriver4Open()){
			prize1.SetActive(true);
			prizeabi.SetActive(false);
		}
		else{
			prize1.SetActive(false);
			prizeabi.SetActive(true);
		}
	}

	/// <summary>
	/// needed true shows the friends panel and locks the prize; false hides the panel and unlocks
	/// it.
	/// </summary>
	public void FriendsNeeded(bool needed){
		FriendsNeeededScreen.SetActive(needed);
		if(needed){
			PrizeLocked.SetActive(true);
			PrizeUnLocked.SetActive(false);
			DolmusRenderer.material = LockedMaterial;
		}else{
			PrizeLocked.SetActive(false);
			PrizeUnLocked.SetActive(true);
			DolmusRenderer.material = UnLockedMaterial;
		}
	}
}
