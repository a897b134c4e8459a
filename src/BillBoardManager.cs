/*
 * Keeps two pools of scene sign objects, billboards and road signs, filled once in Awake from the
 * inspector arrays. AllocateBillboard rolls a percentage and hands out one object removed from a
 * pool, or null. ReleaseBillboard puts the object back into the pool named by the flag that
 * allocation returned.
 */
using UnityEngine;
using System.Collections.Generic;

public class BillBoardManager : MonoBehaviour {

	public GameObject[] billboardList;
	public GameObject[] roadSignList;
	
	List<GameObject> billBoardArray = new List<GameObject>();
	List<GameObject> roadSignArray = new List<GameObject>();

	public int billBoardGenerationChance;
	public int roadSignGenerationChance;
	
	void Awake () 
	{
		// The pools are filled from the lists once.
		foreach(GameObject go in billboardList)
		{
			billBoardArray.Add(go);
		}
		
		foreach(GameObject go in roadSignList)
		{
			roadSignArray.Add(go);
		}
	}
	
	public GameObject AllocateBillboard(out bool isBillBoard)
	{
		// A roll of 0 to 99 picks the kind: below the billboard chance gives a billboard, and from
		// there up to the sum of both chances gives a road sign. Higher rolls, or an empty chosen
		// pool, give null. With chances 20 and 30, a roll of 25 gives a road sign.
		int percentage = Random.Range(0,100);
		if(percentage < billBoardGenerationChance + roadSignGenerationChance)
		{
			if(billBoardArray.Count>0 && percentage < billBoardGenerationChance)
			{
				isBillBoard=true;
				
				// The same roll also picks the slot: with 3 pooled billboards and a roll of 14,
				// the index is 14 % 3 = 2.
				int index = percentage % billBoardArray.Count;
				GameObject go = billBoardArray[index];
				billBoardArray.RemoveAt(index);
				return go;	
			}
			else if(roadSignArray.Count > 0 && percentage >= billBoardGenerationChance)
			{
				isBillBoard = false;
				int index = percentage % roadSignArray.Count;
				GameObject go = roadSignArray[index];
				roadSignArray.RemoveAt(index);
				return go;
			}
			else
			{
				isBillBoard = false;
				return null;
			}
		}
		else
		{
			isBillBoard = false;
			return null;
		}
	}
	
	public void ReleaseBillboard(GameObject billBoard, bool isBillBoard)
	{
		if(isBillBoard)
		{
			billBoardArray.Add(billBoard);
		}
		else
		{
			roadSignArray.Add(billBoard);
		}
	}
}
