/*
 * On Start, destroys the model's current material instance and assigns coloredMaterial in its
 * place.
 */
using UnityEngine;

public class MaterialChanger : MonoBehaviour {
	public GameObject model;
	public Material coloredMaterial;
	// Use this for initialization
	void Start () {
		Destroy(model.renderer.material);
		model.renderer.material = coloredMaterial;
	}
	

}
