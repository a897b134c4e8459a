/*
 * Spawns AI traffic ahead of the player's vehicle, removes it again once passed, and drives a
 * police car while the EDS event is active. Update makes a timed spawn attempt, plus an attempt on
 * every frame while fewer than MIN_VEHICLE cars exist. Each attempt interpolates a lane point
 * between the lane's first and last waypoints, probes it with raycasts and rolls a probability
 * scaled by the player's speed. Spawned cars are kept in three index-aligned lists that
 * RemovePassedAndCrashedCars walks each frame, and no car is ever spawned on lane 3 or 7.
 */
using UnityEngine;
using System.Collections;

public class TrafficManagerScene1 : MonoBehaviour {
	private Transform car;
	public DolmusSelection dolmusSelector;

	public GameObject[] prefabs;
	
	public int MAX_VEHICLE;
	public int MIN_VEHICLE;
	public int INIT_VEHICLE;

	public float removeDistance = 10.0f;
	/// <summary>
	/// createdObjects, renderers and hasVisibled are parallel: index i refers to the same car in
	/// each, so adds and removals must touch all three.
	/// </summary>
	private ArrayList createdObjects = new ArrayList();
	private ArrayList renderers = new ArrayList();
	private ArrayList hasVisibled = new ArrayList();

	private int totalVehicles;
	private int numberOfVehicles;
	
	public float generateDistance;
	/// <summary>
	/// The forward probe covers 19 units on either side of the spawn Z.
	/// </summary>
	private float generateMarginZ = 38;
	/// <summary>
	/// The lane probe is centred on the spawn X and runs from creatingX-1.5 to creatingX+1.5.
	/// </summary>
	private float generateMarginX = 3;
	public float trafficPeriod;
	private float lastCreation;
	
	public int minReverseWayIndex;
	
	private float minCarVelocityForCreation = 1.0f;
	public float generatingProbabality = 0.5f;

	private int currentCarCreationIndex;

	private SimpleCarController dolmusController;

	public RoadGeneratorScene1 roadGeneratorScene1;

	private int currentGeneratingRoad = 2;
	private Road[] roads;
	private Transform[][] currentGeneratingWaypoints;

	private int generatingLineCount = 8;

	public float baseSpeed;

	private float creationPointY = 0.78f;

	private float second;
	private int creatingWayId;

	public float probabalityLimit;

	public float warmupTime;
	private float startingTime;

	public SwearSource swearSource;

	public EDSController edsController;
	public GameObject edsPolice;
	public Renderer edsPoliceRenderer;
	private bool isEdsPoliceActive;
	private SelfDrive edsDriverScript;
	
	private void Awake(){
		car = dolmusSelector.dolmusList[dolmusSelector.selectedDolmus].transform;
		dolmusController = car.gameObject.GetComponent<SimpleCarController>();
		// Every prefab is in the spawn rotation.
		totalVehicles = prefabs.Length;
		// No cars are spawned here; the MIN_VEHICLE check in Update fills the road.
		UpdateWaypoints();

		lastCreation = Time.time;
		startingTime = lastCreation;
		second = lastCreation;

		isEdsPoliceActive = false;
		edsDriverScript = edsPolice.GetComponent<SelfDrive>();
	}

	private void UpdateWaypoints(){
		roads = roadGeneratorScene1.displayingRoads;

		currentGeneratingWaypoints = roads[currentGeneratingRoad].waypoints;
	}
	

	/// <summary>
	/// Spawns the next prefab in the rotation on lane wayId, sets its speed and direction, and
	/// registers it in the three tracking lists. Lanes below minReverseWayIndex get a 180 degree
	/// yaw and reverse set, and the starting velocity follows the forward of that rotation.
	/// </summary>
	private void createVehicle(Vector3 position, int wayId){
		Quaternion rotation = Quaternion.identity;
		if(wayId < minReverseWayIndex){
			rotation.eulerAngles = Vector3.up * 180;
		}
		GameObject obj = Spawner.Spawn(prefabs[currentCarCreationIndex], position, rotation);

		obj.GetComponentInChildren<Collider>().gameObject.tag = obj.tag;
		
		SelfDrive selfDrive = obj.GetComponent<SelfDrive>();
		// Speed grows with distance from lane 4: with baseSpeed 2, lane 5 gets 8 and lane 0 gets
		// 14.
		selfDrive.topSpeed = baseSpeed * 3 + Mathf.Abs(wayId - 4) * baseSpeed;
		selfDrive.rigidbody.velocity = selfDrive.transform.forward * selfDrive.topSpeed;
		if(wayId < minReverseWayIndex){
			selfDrive.reverse = true;
		}
		else{
			selfDrive.reverse = false;
		}

		selfDrive.isEDSPolice = false;
		selfDrive.wayLine = wayId;
		selfDrive.roadGeneratorScene1 = roadGeneratorScene1;
		selfDrive.currentRoad = currentGeneratingRoad;
		selfDrive.SetupWaypoints();
		selfDrive.SetupShadow();
		selfDrive.swearSource = swearSource;
		selfDrive.dolmus = car;
		createdObjects.Add(obj);
		renderers.Add(obj.GetComponentInChildren<Renderer>());
		hasVisibled.Add(false);
		
		// Wraps at prefabs.Length, so spawns cycle through 0 to Length-1 and start again.
		currentCarCreationIndex = (currentCarCreationIndex + 1) % totalVehicles;
	}
	
	/// <summary>
	/// Places the police car 6 units behind the player at edsPositionX, on lane 6 or lane 2
	/// depending on which side of X 0 the player is. It gets the player's topSpeed and moves along
	/// world +Z.
	/// </summary>
	private void CreateEDSPolice(){
		int wayId;	
		if(car.position.x > 0){
			wayId = 6;
		}
		else{
			wayId = 2;
		}
		edsPolice.SetActive(true);
		Vector3 position = car.transform.position;
		position.x = dolmusController.edsPositionX;
		position.y = creationPointY;
		position.z -= 6;
		edsPolice.transform.position = position;
		edsPolice.transform.rotation = Quaternion.identity;
		edsPolice.GetComponentInChildren<Collider>().gameObject.tag = edsPolice.tag;
		
		SimpleCarController carScript = car.GetComponentInChildren<SimpleCarController>();
		edsDriverScript.topSpeed = carScript.topSpeed;
		edsDriverScript.rigidbody.velocity = edsDriverScript.transform.forward * edsDriverScript.topSpeed;
		
		edsDriverScript.reverse = false;
		edsDriverScript.isEDSPolice = true;
		edsDriverScript.isEDSEmpty = false;
		edsDriverScript.wayLine = wayId;
		edsDriverScript.roadGeneratorScene1 = roadGeneratorScene1;
		edsDriverScript.currentRoad = currentGeneratingRoad;
		edsDriverScript.dolmus = car;
		edsDriverScript.SetupWaypoints();
		edsDriverScript.SetupShadow();
	}

	/// <summary>
	/// Makes one attempt on the lane rolled by the previous call. When the player is crashed or the
	/// lane is 3 or 7, it returns without touching lastCreation, so the timed path in Update
	/// retries on the next frame.
	/// </summary>
	private void createVehicleWithRayCast(){
		if(dolmusController.crashed){
		}
		else{
			if(creatingWayId == 3 || creatingWayId == 7){
				creatingWayId = Random.Range(0, generatingLineCount);
				return;
			}
			
			float creatingZ = car.position.z + generateDistance;
			
			UpdateWaypoints();
			// With creatingZ 150, first waypoint Z 120 and roadPartLength 60, the point lies
			// halfway, so startX 2 and endX 4 give creatingX 3.
			float percentage = (creatingZ - currentGeneratingWaypoints[creatingWayId][0].position.z)/roadGeneratorScene1.roadPartLength;
			float startX = currentGeneratingWaypoints[creatingWayId][0].position.x;
			float endX = currentGeneratingWaypoints[creatingWayId][roadGeneratorScene1.waypointPerRoad-1].position.x;
			float creatingX = startX + (endX-startX) * percentage; //Linair interolation between start and end waypoints
			
			Vector3 startVector = new Vector3(creatingX, creationPointY, creatingZ - generateMarginZ * 0.5f);
			
			if(Physics.Raycast(startVector, Vector3.forward, generateMarginZ)){
				
			}
			else{
				Vector3 wayVector = new Vector3(creatingX - generateMarginX * 0.5f, creationPointY, creatingZ);
				if(Physics.Raycast(wayVector, Vector3.right, generateMarginX)){
				}
				else{
					Vector3 creationPosition = new Vector3(creatingX, creationPointY, creatingZ);
					
					// A probability of 0.5 with the player at 40 percent of topSpeed gives 0.2,
					// which the 0 to 0.98 roll passes for 20 of its 99 values. A stopped player
					// gives 0, so even the MIN_VEHICLE path cannot spawn then.
					float realProbability = generatingProbabality * Mathf.Clamp01(dolmusController.velocity/dolmusController.topSpeed);
					if(Random.Range(0, 99)/100.0f < realProbability){
						createVehicle(creationPosition, creatingWayId);
					}
				}
			}
			
			creatingWayId = Random.Range(0, generatingLineCount);
			lastCreation = Time.time;
		}
	}


	private void Update(){
		// The count is taken before this frame's removals, so both spawn checks see the earlier
		// count.
		numberOfVehicles = createdObjects.Count;
		
		if(Time.time - lastCreation > trafficPeriod){
			if(numberOfVehicles < MAX_VEHICLE){
				if(car.rigidbody.velocity.magnitude > minCarVelocityForCreation){
					createVehicleWithRayCast();
				}
			}

			// After warmupTime, on frames that pass the period check, this moves the probability 2
			// percent toward probabalityLimit at most once a second, so 0.5 toward 0.8 becomes
			// 0.506. Passing 0.3 or 0.4 raises MAX_VEHICLE to MIN_VEHICLE+3 or +4.
			if(Time.time - startingTime > warmupTime && Time.time - second > 1){
				generatingProbabality = Mathf.Lerp(generatingProbabality, probabalityLimit, 0.02f);

				second = Time.time;

				if(generatingProbabality > 0.4f){
					MAX_VEHICLE = MIN_VEHICLE + 4;
				}
				else if(generatingProbabality > 0.3f){
					MAX_VEHICLE = MIN_VEHICLE + 3;
				}
			}
		}
		// Below MIN_VEHICLE an attempt runs every frame with no period or speed check, and it can
		// still fail the raycasts or the roll.
		if(numberOfVehicles < MIN_VEHICLE){
			createVehicleWithRayCast();
		}
		
		RemovePassedAndCrashedCars();
		
		// Crashed traffic is reset once per blink; setting resetAfterBlinking blocks repeats.
		if(!dolmusController.resetAfterBlinking && dolmusController.isBlinking){
			ResetCrashedCars();
			dolmusController.resetAfterBlinking = true;
		}

		//EDS Police
		if(!isEdsPoliceActive && edsController.isEDSActive()){
			isEdsPoliceActive = true;
			CreateEDSPolice();
		}

		// After EDS ends, the police car speeds toward twice the player's topSpeed once it is more
		// than 3 units to the side, and it is deactivated when no longer visible.
		if(isEdsPoliceActive && !edsController.isEDSActive()){
			if(Mathf.Abs(edsPolice.transform.position.x - car.position.x) > 3){
				edsDriverScript.topSpeed = Mathf.Lerp(edsDriverScript.topSpeed, dolmusController.topSpeed*2, Time.deltaTime);
				
				edsDriverScript.isEDSEmpty = true;
			}

			if(!edsPoliceRenderer.isVisible){
				edsPolice.SetActive(false);
				isEdsPoliceActive = false;
			}
		}
	}
	
	/// <summary>
	/// A car is marked seen once it is visible. A seen car that is then off screen is destroyed
	/// when it is more than removeDistance behind the player or below Y 0. A crashed car that was
	/// never seen is destroyed as soon as it is off screen.
	/// </summary>
	private void RemovePassedAndCrashedCars(){
		for(int i=0 ; i<renderers.Count ; i++){
			SelfDrive carScript = (createdObjects[i] as GameObject).GetComponent<SelfDrive>();
			if((bool)hasVisibled[i]){
				if(!((Renderer)renderers[i]).isVisible){
					if(car.position.z - (createdObjects[i] as GameObject).transform.position.z > removeDistance || (createdObjects[i] as GameObject).transform.position.y < 0){
						Spawner.Destroy (createdObjects[i] as GameObject);
						createdObjects.RemoveAt(i);
						hasVisibled.RemoveAt(i);
						renderers.RemoveAt(i);
					}
				}
			}
			else if(carScript.crashed){
				if(!((Renderer)renderers[i]).isVisible){
					Spawner.Destroy (createdObjects[i] as GameObject);
					createdObjects.RemoveAt(i);
					hasVisibled.RemoveAt(i);
					renderers.RemoveAt(i);
				}
			}
			else{
				SelfDrive carDriver = (createdObjects[i] as GameObject).GetComponent<SelfDrive>();
				if(carDriver.crashed){
					hasVisibled[i] = true;
					carDriver.ResetPosition();
				}
				else if(((Renderer)renderers[i]).isVisible){
					hasVisibled[i] = true;
				}
			}
		}
	}

	/// <summary>
	/// Calls ResetPosition on each tracked car whose SelfDrive reports crashed.
	/// </summary>
	private void ResetCrashedCars(){
		for(int i=0 ; i<createdObjects.Count ; i++){
			SelfDrive createdCar = (createdObjects[i] as GameObject).GetComponent<SelfDrive>();
			if(createdCar.crashed){
				createdCar.ResetPosition();
			}
		}
	}
}
