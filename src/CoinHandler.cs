/*
 * A coin slot that borrows a random coin from CoinSource when it is enabled far enough from the
 * next checkpoint, and keeps that coin glued to its own transform. When the selected dolmus
 * touches the trigger, the coin's reward goes to PassangerController and the coin flies toward the
 * right edge of the screen. If the dolmus gets more than 80 units past the slot first, the coin
 * goes back to the pool. The collider stays on only while a coin is held and the passenger reserve
 * has room.
 */
using UnityEngine;
public class CoinHandler : MonoBehaviour {	
	
	public PassangerController passangerController;	
	public DolmusSelection dolmusSelector;	
	private GameObject dolmus;	
	private bool isMoving = false;	
	private float moveThreshold = 3.0f;
	private Vector3 rightOfScreen = new Vector3(Screen.width * 1.1f, Screen.height * 0.6f, 25);		
	private Vector3 destination;
	public int id;	
	private Collider boxCollider;	
	public CoinSource coinSource;
	private Transform attachedCoin;	
	private Vector3 startingPosition;
	public CheckpointController checkPointController;
	private float coinSpawnThreshold = 80.0f;
	private int spawnChance = 100;
	private bool isBeginning = false;
	private void Awake(){
		startingPosition = transform.localPosition;
		isBeginning = true;
	}	
	private void OnEnable(){	
		
		dolmus = dolmusSelector.dolmusList[dolmusSelector.selectedDolmus];
		isMoving = false;
		boxCollider = rigidbody.collider;		
		transform.localPosition = startingPosition;
		// The first enable, which comes right after Awake, skips spawning.
		if(isBeginning == false){
			if(Mathf.Abs(this.transform.position.z - checkPointController.nextCheckPoint.transform.position.z) > coinSpawnThreshold){
				// Random.Range(0,100) yields 0 to 99, so a chance of 100 always passes.
				if(Random.Range(0,100) < spawnChance){
					attachedCoin = coinSource.AttachCoin(out id);
					if(id == -1)
						boxCollider.enabled = false;
					else{
						boxCollider.enabled = true;
						attachedCoin.gameObject.layer = 0;
					}
				}
				else{
					id = -1;
					boxCollider.enabled = false;
				}
			}
			else{
				id = -1;
				boxCollider.enabled = false;
			}
		}
		else{
			isBeginning = false;
		}
	}	
	private void OnTriggerEnter(Collider coll){
		if(coll.gameObject.name.Equals(dolmus.name)){
			attachedCoin.gameObject.layer = 12;
			destination = passangerController.AddCoin(id, CalculateReward());
			if(destination != Vector3.zero){
				isMoving = true;					
			}			
		}				
	}
	private int CalculateReward(){
		int changeDistance = ChangeCoinColor.colorChangeDistance;
		float goldenRatio = 1.618f;
		float z = transform.position.z;
		if(z < changeDistance)
			return GameManager.minPassangerReward;
		
		z /= changeDistance;
		// Each golden-ratio multiple of changeDistance adds one interval. For example, z = 2.7 ×
		// changeDistance gives a log of about 2.06, so index 2 and a reward of min + 2 × interval,
		// clamped to the max.
		z = Mathf.Log(z, goldenRatio);
		int index = Mathf.FloorToInt(z);
		return Mathf.Clamp(GameManager.minPassangerReward + (index * GameManager.passangerRewardInterval), GameManager.minPassangerReward, GameManager.maxPassangerReward);
	}
	void Update () {
		if(id > -1){			
			if(isMoving){				
				Move();
			}			
			// A full coin reserve turns pickup off until there is room again.
			if(passangerController.NumOfCoins() >= passangerController.maxCoinReserve){
				if(boxCollider.enabled == true)
					boxCollider.enabled = false;
			}
			else{
				if(boxCollider.enabled == false)
					boxCollider.enabled = true;
			}			
			if(id > -1){
				attachedCoin.position = transform.position;
				attachedCoin.rotation = transform.rotation;
			}
		}
		else{
			if(boxCollider.enabled == true)
				boxCollider.enabled = false;
		}
		
		// This goes negative once the dolmus is more than 80 units ahead of this slot.
		float dif = transform.position.z + 80.0f - dolmus.transform.position.z;
		
		if( dif < 0 && id > -1){
			attachedCoin.transform.position = Vector3.zero;
			coinSource.DetachCoin(attachedCoin, id);
			attachedCoin = null;
			id = -1;
		}
			
	}	
	private void Move(){
		Vector3 dest = Camera.main.ScreenToWorldPoint(rightOfScreen);
		// Each frame closes 10 × deltaTime of the gap, and movement stops within 3 units.
		if(Vector3.Distance(transform.position, dest) > moveThreshold){
			transform.position = Vector3.Lerp(transform.position, dest, Time.deltaTime * 10.0f);			
		}
		else{
			isMoving = false;
			attachedCoin.transform.position = Vector3.zero;
			attachedCoin = null;
			id = -1;
		}
	}	
	private void OnDisable(){
		if( id > -1){
			if(attachedCoin){
				attachedCoin.transform.position = Vector3.zero;
			}
			attachedCoin = null;
			id = -1;
		}
	}
}
