/*
 * Restarts the police vehicle and kuka objects each time this group is enabled, then hides the
 * group once it falls 120 units behind the selected dolmus or the crashed police car goes off
 * screen.
 */
using UnityEngine;

public class PolisAndKukaManager : MonoBehaviour {

	public EdsPoliceVehicle polis;
	public GameObject kuka;

	private GameObject dolmus;
	public DolmusSelection dolmusController;

	public Renderer polisRenderer;

	private float roadLength = 120f;

	void Awake ()
	{
		this.dolmus = this.dolmusController.dolmusList [this.dolmusController.selectedDolmus];
	}

	void OnEnable ()
	{
		this.polis.gameObject.SetActive (false);
		// Toggling off then on fires OnDisable and OnEnable on their components.
		this.polis.gameObject.SetActive (true);

		this.kuka.SetActive (false);
		this.kuka.SetActive (true);
	}

	void Update ()
	{
		if (this.transform.position.z < this.dolmus.transform.position.z - this.roadLength) {
			this.gameObject.SetActive (false);
		}

		if ( this.polis.crashed && !this.polisRenderer.isVisible ) {
			this.gameObject.SetActive (false);
		}

	}

}
