/*
 * Applies horn and cover (vinly) choices to one car model. A horn prefab is cloned into the chosen
 * slot, replacing any earlier clone, then reset to the slot's origin and put on layer 5. Passing
 * -1 to the int overloads removes the horn or hides the cover renderer, and other ints do nothing
 * there.
 */
using UnityEngine;

public class CarCustomizationApplierInGame : MonoBehaviour
{
	public Transform[] HornSlots;
	public Renderer VinlyRenderer;

	GameObject clonedHorn;
	public void SetHorn(GameObject g, int slotIndex, int hornIndex)
	{
		Debug.Log("Horn Will Be Placed On Slot: "+slotIndex);
		if (clonedHorn)
		{
			Debug.Log("Horn Destroyed");
			Destroy(clonedHorn);
		}

		clonedHorn = Instantiate(g, transform.position, transform.rotation) as GameObject;
		clonedHorn.transform.parent = HornSlots[slotIndex];
		clonedHorn.transform.localPosition = Vector3.zero;
		clonedHorn.transform.localRotation = Quaternion.identity;
		clonedHorn.transform.localScale = Vector3.one;

		clonedHorn.layer = 5;
		// Horn 8 is pulled 0.2 back along local z, and horn 5 is scaled by 1.4.
		if (hornIndex == 8)
		{
			clonedHorn.transform.localPosition -= new Vector3(0,0,0.2f);
		}else if (hornIndex == 5)
		{
			clonedHorn.transform.localScale = Vector3.one*1.4f;
		}
	}
	
	public void SetHorn(int hornIndex)
	{
		if (hornIndex == -1 && clonedHorn)
		{
			Destroy(clonedHorn);
		}
	}

	public void SetVinly(Material m)
	{
		VinlyRenderer.enabled = true;
		VinlyRenderer.material = m;
	}
	public void DisableRenderer()
	{
		VinlyRenderer.enabled = false;
	}
	
	public void SetVinly(int vinlyIndex)
	{
		if (vinlyIndex == -1)
		{
			VinlyRenderer.enabled = false;
		}
	}
}
