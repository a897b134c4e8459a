/*
 * When enabled, borrows a sign from the manager and places it here; when disabled, moves it to the
 * origin and returns it to the pool it came from.
 */
using UnityEngine;

public class BillBoardGenerator : MonoBehaviour {
	
	public BillBoardManager billBoardManager;
	bool isBillboard;
	
	GameObject billBoardSign;
	
	void OnEnable()
	{
		billBoardSign = billBoardManager.AllocateBillboard(out isBillboard);
		if(billBoardSign)
		{
			billBoardSign.transform.position = transform.position;
		}
	}

	void OnDisable()
	{
		if(billBoardSign)
		{
			billBoardSign.transform.position = Vector3.zero;
		
			billBoardManager.ReleaseBillboard(billBoardSign, isBillboard);
		}
		
	}
	
}
