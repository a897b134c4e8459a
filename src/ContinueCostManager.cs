/*
 * Resets the shared continue cost to zero whenever this object awakes.
 */
using UnityEngine;

public class ContinueCostManager : MonoBehaviour {

	void Awake ()
    {
        GameManager.continueCost = 0;
	
	}
	

}
