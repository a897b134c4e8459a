/*
 * Remembers the local positions of this object and every descendant, inactive ones included, at
 * Awake. On each enable it puts them back and reactivates them.
 */
using UnityEngine;
public class CoinActivator : MonoBehaviour {
    private Vector3[] startingPositions;

    private void Awake(){
        Transform[] children = GetComponentsInChildren<Transform>(true);
        startingPositions = new Vector3[children.Length];
        for(int i = 0; i < children.Length; i++){
            startingPositions[i] = children[i].localPosition; 
        }
    }
	private void OnEnable(){
        Transform[] children = GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < children.Length; i++)
        {
            // Relies on the children keeping the same count and order as at Awake.
            children[i].localPosition = startingPositions[i];
            children[i].gameObject.SetActive(true);
        }
	}
}
