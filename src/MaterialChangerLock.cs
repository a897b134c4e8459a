/*
 * Offers two calls that set the model renderer's material to the locked or the unlocked material.
 */
using UnityEngine;

public class MaterialChangerLock : MonoBehaviour {
	public Renderer model;
	public Material lockedMaterial;
	public Material unlockedMaterial;

	public void LockMaterial()
	{
		model.material = lockedMaterial;
	}
	
	public void UnlockMaterial()
	{
		model.material = unlockedMaterial;
	}
}
