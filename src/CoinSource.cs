/*
 * Pools coin transforms in two parallel lists: the transforms and their indices into coinList.
 * AttachCoin removes and hands out a random entry, or returns null with id -1 when the pool is
 * empty. Both DetachCoin overloads append an entry back.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinSource : MonoBehaviour {	 
	public Transform [] coinList;
	private int childCount;
	private List<Transform> reserve = new List<Transform>();
	private List<int> reserveID = new List<int>();
	
	private void Awake () {
		this.childCount = coinList.Length;
		for(int i = 0; i < childCount; i++){
			reserveID.Add (i);
			reserve.Add(coinList[i]);
		}
	}	
	public Transform AttachCoin(out int id){
		if(reserve.Count > 0){
			int rand = Random.Range(0, reserve.Count);		
			Transform coin = reserve[rand];
			id = reserveID[rand];
			reserve.RemoveAt(rand);
			reserveID.RemoveAt(rand);
			return coin;		
		}
		id = -1;
		return null;
	}	
	public void DetachCoin(Transform coin, int id){
		reserve.Add(coin);
		reserveID.Add(id);
	}	  	
  	public void DetachCoin(int id) {		
	 	reserve.Add(coinList[id]);
		reserveID.Add(id);		
	}
}
