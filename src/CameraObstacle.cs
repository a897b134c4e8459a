/*
 * Trigger flags: isObstacle is set while any collider stays inside, and isBridge while a collider
 * tagged "UK Bridge" enters or stays; any exit clears both.
 */
using UnityEngine;

public class CameraObstacle : MonoBehaviour 
{

	public bool isObstacle;
	public bool isBridge;
	
	void OnEnable () 
	{
		isObstacle = false;
	}
	
	void OnTriggerEnter(Collider coll)
	{
		if(coll.tag.Equals("UK Bridge"))
			isBridge = true;
	}
	
	void OnTriggerStay(Collider coll)
	{
		if(coll.tag.Equals("UK Bridge"))
			isBridge = true;
		
		isObstacle = true;
	}
	
	void OnTriggerExit(Collider coll)
	{
		isBridge = false;
		isObstacle = false;
	}
}
