/*
 * Tells the checkpoint controller when a collider whose object name matches the selected vehicle
 * enters this trigger.
 */
using UnityEngine;

public class CheckpointCollision : MonoBehaviour {
	
	
	GameObject dolmus;
	public DolmusSelection dolmusSelector;
	
	public CheckpointController checkPointController;
	
	void OnEnable()
	{
		dolmus = dolmusSelector.dolmusList[dolmusSelector.selectedDolmus];
	}
	
	void OnTriggerEnter(Collider coll)
	{
		if(coll.gameObject.name.Equals(dolmus.name))
		{
			checkPointController.CheckpointCollided();
		}
	}

}
