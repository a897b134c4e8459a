/*
 * Records every child's local pose on Awake and restores it on each enable, also stopping each
 * child's rigidbody and resetting this object's own pose.
 */
using UnityEngine;

public class ReconfigureKukas : MonoBehaviour {

	Transform[] kukas;
	Vector3[] startingPositions;
	Quaternion[] startingRotations;


	void Awake ()
	{
		this.kukas 				= this.GetComponentsInChildren<Transform> ();
		this.startingPositions 	= new Vector3[this.kukas.Length];
		this.startingRotations 	= new Quaternion[this.kukas.Length];

		// Starts at 1 because GetComponentsInChildren includes this object's own transform at
		// index 0.
		for (int i=1; i < this.kukas.Length; i ++ ) {
			this.startingPositions[i] = this.kukas [i].localPosition;
			this.startingRotations [i] = this.kukas [i].localRotation;
		}
	}

	void OnEnable ()
	{

		this.transform.localPosition = Vector3.zero;
		this.transform.localRotation = Quaternion.Euler(Vector3.up * 180f);

		for (int i=1; i < this.kukas.Length; i ++ ) {
			this.kukas [i].localPosition = this.startingPositions[i] ; 
			this.kukas [i].localRotation = this.startingRotations [i];

			// Each child needs a rigidbody, or this access fails.
			this.kukas [i].transform.rigidbody.velocity = Vector3.zero;
			this.kukas [i].transform.rigidbody.angularVelocity = Vector3.zero;
		} 

	}

}
