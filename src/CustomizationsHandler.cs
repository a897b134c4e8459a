/*
 * Applies and saves jetpack, horn and cover (vinly) choices on the garage model of the selected
 * driver. Awake loads the three indices from PlayerPrefs, with the jetpack defaulting to 0 and the
 * horn and vinly to -1 for none. Each enable shows only the selected driver's vehicle and
 * reapplies all three. Each static setter forwards to the instance set in Awake, which plays the
 * customize sound when effects are on, saves the index to PlayerPrefs and GameManager, updates the
 * model and refreshes tick handler 0, 1 or 2.
 */
using UnityEngine;

public class CustomizationsHandler : MonoBehaviour
{
	public static CustomizationsHandler instance;
	public Transform jetpackHolder;
	public Renderer jetpackHolderRenderer;

	public Transform hornHolder;

	public GameObject[] vehicles;
	public Transform[] jetpackSlots;
	public GameObject[] jetpacks;
	public GameObject[] horns;

	public CarCustomizationApplierInGame[] customizationApplierScripts;

	public GarageSelectedCustomizationTick[] ticksHandler;

	public AudioSource customizeSound;
	int selectedDriver = 0;

	int jetpackIndex = 0;
	int hornIndex = -1;
	int vinlyIndex = -1;
	string jetpackString = "selectedJetpack";
	string hornString = "selectedHorn";
	string vinlyString = "selectedVinly";

	public Material[] carCoverMaterials;

	Vector3 jetpackHolderOriginalPos = Vector3.zero;
	Quaternion jetpackHolderOriginalRotation = Quaternion.identity;

	/// <summary>
	/// Maps a horn index to its mount slot on the car applier, so horn 3 goes to slot 2. Horn
	/// indices must stay below this array's 14 entries.
	/// </summary>
	int[] hornSlotIndexes = new int[]{0,1,0,2,0,1, 1, 2, 0,0,0,1,3,2};
	void Awake()
	{
		jetpackHolderOriginalPos = Vector3.zero;
		jetpackHolderOriginalRotation = Quaternion.identity;
		instance = this;
		jetpackIndex = PlayerPrefs.GetInt(jetpackString,0);
		hornIndex = PlayerPrefs.GetInt(hornString,-1);
		vinlyIndex = PlayerPrefs.GetInt(vinlyString,-1);
	}

	void OnEnable()
	{
		// Vehicle selection runs first because the later steps index by selectedDriver. Each
		// reapply also plays the sound and rewrites the saved value.
		_HandleVehicleSelection();
		_SetJetpack(jetpackIndex);
		_SetHorn(hornIndex);
		_SetVinly(vinlyIndex);
	}

	void _HandleVehicleSelection()
	{
		selectedDriver = GameManager.getSelectedDriver();
		foreach (GameObject g in vehicles)
		{
			g.SetActive(false);
		}

		vehicles[selectedDriver].SetActive(true);
	}

	public static void SetJetpack(int index)
	{
		instance._SetJetpack(index);
	}
	void _SetJetpack(int index)
	{
		if (GameManager.IsSoundFxActive())
		{
			customizeSound.Play();
		}
		PlayerPrefs.SetInt(jetpackString,index);
		jetpackIndex = index;
		GameManager.setSelectedMissile(index);
		_HandleVehicleJetpacks(index);

		ticksHandler[0].UpdateTick();
	}

	public static void SetHorn(int index)
	{
		instance._SetHorn(index);
	}
	void _SetHorn(int index)
	{
		if (GameManager.IsSoundFxActive())
		{
			customizeSound.Play();
		}
		PlayerPrefs.SetInt(hornString,index);
		hornIndex = index;
		GameManager.setSelectedHorn(index);
		_HandleVehicleHorn(index);
		ticksHandler[1].UpdateTick();
	}

	public static void SetVinly(int index)
	{
		instance._SetVinly(index);
	}
	void _SetVinly(int index)
	{
		if (GameManager.IsSoundFxActive())
		{
			customizeSound.Play();
		}
		PlayerPrefs.SetInt(vinlyString,index);
		vinlyIndex = index;
		GameManager.setSelectedVinly(index);
		_HandleVehicleCover(index);
		ticksHandler[2].UpdateTick();
	}

	void _HandleVehicleJetpacks(int index)
	{
		foreach (GameObject g in jetpacks)
		{
			g.SetActive(false);
		}

		// With -1, all jetpacks stay hidden along with the holder renderer. Otherwise the holder
		// is moved under the driver's slot and reset before jetpacks[index] is shown.
		if (index == -1)
		{
			jetpackHolderRenderer.enabled = false;
		}
		else
		{
			jetpackHolder.parent = jetpackSlots[selectedDriver];
			jetpackHolder.localPosition = Vector3.zero;
			jetpackHolder.localScale = Vector3.one;
			jetpackHolder.transform.localPosition = jetpackHolderOriginalPos;
			jetpackHolder.transform.localRotation = jetpackHolderOriginalRotation;
			_UniqueTransformByJetpack(index);
			jetpacks[index].SetActive(true);
		}
	}

	void _UniqueTransformByJetpack(int index)
	{
		// Jetpack 5 hides the holder renderer, and for driver 2 it also sets a fixed offset and
		// tilt; any other jetpack shows the holder.
		if (index == 5)
		{
			if (selectedDriver == 2)
			{
				jetpackHolder.transform.localPosition = new Vector3(-0.01599665f,-0.008808507f,-0.3831083f);
				jetpackHolder.transform.localRotation = Quaternion.Euler(new Vector3(356.1649f,0,0));
			}
			jetpackHolderRenderer.enabled = false;
		}
		else
		{
			jetpackHolderRenderer.enabled = true;
		}
	}

	void _HandleVehicleHorn(int index)
	{
		// With -1 the current clone is removed; any other index clones horns[index] into its
		// mapped slot.
		if (index != -1)
		{
			customizationApplierScripts[selectedDriver].SetHorn(horns[index], hornSlotIndexes[index], index);
		}
		else
		{
			customizationApplierScripts[selectedDriver].SetHorn(-1);
		}
	}

	void _HandleVehicleCover(int index)
	{
		if (index != -1)
		{
			customizationApplierScripts[selectedDriver].SetVinly(carCoverMaterials[index]);
		}
		else
		{
			customizationApplierScripts[selectedDriver].SetVinly(-1);
		}
	}
}
