/*
 * Handles the continue choice when enabled. A restart loads scene 3. Otherwise it logs the current
 * cost to Flurry, hides itself and its parent, resets the selected car, charges the cost and
 * raises it for next time.
 */
using UnityEngine;
using System.Collections.Generic;
public class ContinueRace : MonoBehaviour {

	public DolmusSelection dolmusSelector;
    public ReadMoneyFromPlayerPrefs money;
    public EndGamePopUpScript endGame;
	
	void OnEnable()
    {
		if(endGame.isRestartRace)
		{
			Application.LoadLevel(3);
		}
		else
		{
		    Dictionary<string,string> parameterList = new Dictionary<string,string>();				
	        parameterList.Add("Continue cost",GameManager.continueCost.ToString());			
	        FlurryCaller.FlurryLogEventWithParameters("Pressed Continue with money", parameterList, false);
			this.gameObject.SetActive(false);
			this.transform.parent.gameObject.SetActive(false);
			dolmusSelector.dolmusList[dolmusSelector.selectedDolmus].GetComponent<SimpleCarController>().ResetCar();
			
			money.RemoveMoney(GameManager.continueCost);
			// The charge comes before the raise, so the amounts paid run 0, 1000, 2000, 4000.
			if(GameManager.continueCost == 0)
			{
				GameManager.continueCost = 1000;			
			}
			else
			{
				GameManager.continueCost *= 2;
			}
		}
		
	}
   
}
