/*
 * Spawns AI traffic ahead of the player's vehicle on the road the road generator picks, removes it
 * again once passed, and drives a police car during the EDS event. Update makes a timed spawn
 * attempt through createVehicleWithRayCast. That method finds a lane point by interpolating the
 * lane's waypoints, probes the point with raycasts, rolls a speed-scaled probability and then
 * calls createVehicle. Spawned cars live in three index-aligned lists, which RemovePassedCars
 * walks every frame to destroy cars that were seen and then left behind. Lanes 3 and 7 carry buses
 * only on bus roads, and only up to totalMetrobus until a non-bus road resets the count.
 */
using UnityEngine;
using System.Collections;

public class TrafficManager : MonoBehaviour {
	/// <summary>
	/// Transform of the selected vehicle; spawn distance, removal distance and police placement are
	/// all measured from it.
	/// </summary>
	private Transform car;
	public DolmusSelection dolmusSelector;

	public GameObject[] prefabs;
	
	public int MAX_VEHICLE;
	public int MIN_VEHICLE;
	public int INIT_VEHICLE;

	public float removeDistance;
	/// <summary>
	/// createdObjects, renderers and hasVisibled are parallel: entry i in each describes the same
	/// car, so every Add and RemoveAt must touch all three together.
	/// </summary>
	private ArrayList createdObjects = new ArrayList();
	private ArrayList renderers = new ArrayList();
	private ArrayList hasVisibled = new ArrayList();

	private int totalVehicles;
	private int numberOfVehicles;
	
	public float generateDistance;
	/// <summary>
	/// Length of the forward probe along Z, centred on the spawn point, so any collider within 19
	/// units ahead or behind blocks the spawn.
	/// </summary>
	private float generateMarginZ = 38;
	/// <summary>
	/// Width of the sideways probe across the lane, also centred on the spawn X.
	/// </summary>
	private float generateMarginX = 1.5f;
	public float trafficPeriod;
	private float lastCreation;
	
	public int minReverseWayIndex;
	
	private float minCarVelocityForCreation = 1.0f;
	public float generatingProbabality;

	private int currentCarCreationIndex;

	private SimpleCarController dolmusController;

	public RoadGenerator roadGenerator;

	/// <summary>
	/// Index into the generator's displayingRoads used for every spawn and for the police car;
	/// nothing in this class changes it.
	/// </summary>
	private int currentGeneratingRoad = 2;
	private Road[] roads;
	private Transform[][] currentGeneratingWaypoints;

	/// <summary>
	/// Lanes are numbered 0 to 7, since Random.Range with int bounds excludes the upper bound.
	/// </summary>
	private int generatingLineCount = 8;

	public float baseSpeed;

	private float creationPointY = 0.78f;

	/// <summary>
	/// Waypoints per lane on arc roads, used instead of the generator's waypointPerRoad to find a
	/// lane's last waypoint.
	/// </summary>
	private int arcWaypointPerRoad = 8;

	private int createdMetrobus;
	/// <summary>
	/// Bus cap per bus road; createdMetrobus counts toward it and is set back to 0 by
	/// UpdateWaypoints whenever the current road is not a bus road.
	/// </summary>
	private int totalMetrobus = 2;
	private int creatingWayId;
	/// <summary>
	/// Time of the last probability step, so Update ramps generatingProbabality at most once per
	/// second.
	/// </summary>
	private float second;

	public float probabalityLimit;

	private GameObject metrobus1;
	private GameObject metrobus2;
	
	public float warmupTime;
	private float startingTime;

	public SwearSource swearSource;

	public EDSController edsController;
	public GameObject edsPolice;
	public Renderer edsPoliceRenderer;
	private bool isEdsPoliceActive;
	private SelfDrive edsDriveScript;

	public bool isiPad1;

	private void Awake(){
		car = dolmusSelector.dolmusList[dolmusSelector.selectedDolmus].transform;
		dolmusController = car.gameObject.GetComponent<SimpleCarController>();
		// The last prefab is reserved for buses on lanes 3 and 7, so the regular rotation cycles
		// over the first Length-1 prefabs.
		totalVehicles = prefabs.Length-1;
		// roads must be set before the first createVehicleWithRayCast, because its bus-lane check
		// reads roads before it refreshes them.
		UpdateWaypoints();

		// Each call is a single attempt that can fail the raycasts or the probability roll, so
		// fewer than INIT_VEHICLE cars may appear.
		for(int i=0 ; i<INIT_VEHICLE ; i++){
			createVehicleWithRayCast();
		}
		
		lastCreation = Time.time;
		startingTime = lastCreation;
		second = lastCreation;

		isEdsPoliceActive = false;
		edsDriveScript = edsPolice.GetComponent<SelfDrive>();
	}

	private void UpdateWaypoints(){
		// Re-read on each call so that spawns use whatever road currently sits at
		// currentGeneratingRoad.
		roads = roadGenerator.displayingRoads;

		currentGeneratingWaypoints = roads[currentGeneratingRoad].waypoints;
		
		if(!roads[currentGeneratingRoad].isMetrobus){
			createdMetrobus = 0;
		}
	}
	

	/// <summary>
	/// Spawns one car at position on lane wayId, facing forwardVector, then configures its
	/// SelfDrive and registers it in the three tracking lists. Lanes below minReverseWayIndex get a
	/// 180 degree yaw and reverse set. Buses take the last prefab, and other lanes take the next
	/// prefab in the rotation.
	/// </summary>
	private void createVehicle(Vector3 position, int wayId, Vector3 forwardVector){
		Quaternion rotation = Quaternion.identity;
		if(wayId < minReverseWayIndex){
			rotation.eulerAngles = Vector3.up * 180;
		}

		GameObject obj;
		
		if(wayId == 3 || wayId == 7){
			obj = Spawner.Spawn(prefabs[prefabs.Length-1], position, rotation);
		}
		else{
			// On arc roads the rotation is remapped: on iPad1 index 0 becomes 1, otherwise indices
			// 0 to 3 are shifted up by 4, so index 2 spawns prefabs[6].
			if (roads [currentGeneratingRoad].isArc) {
				if(isiPad1){
					if (currentCarCreationIndex == 0) {
				obj = Spawner.Spawn (prefabs [currentCarCreationIndex + 1], position, rotation);
			} else {
				obj = Spawner. Spawn (prefabs [currentCarCreationIndex], position, rotation);
			}
				}
				else{
					if (currentCarCreationIndex < 4) {
						obj = Spawner.Spawn (prefabs [currentCarCreationIndex + 4], position, rotation);
					} else {
						obj = Spawner.Spawn (prefabs [currentCarCreationIndex], position, rotation);
					}
				}
				 
		} else {
			obj = Spawner. Spawn (prefabs [currentCarCreationIndex], position, rotation);
			}
		}
		
		// The first two buses spawned on a bus road are remembered so RemovePassedCars can give
		// them a longer removal distance.
		if(roads[currentGeneratingRoad].isMetrobus && (wayId == 3 || wayId == 7)){
			if(metrobus1 == null){
				metrobus1 = obj;
			}
			else if(metrobus2 == null){
				metrobus2 = obj;
			}
		}
		
		// Copies the root's tag onto the child holding the collider, so code that reads the
		// collider's object sees the vehicle's tag.
		obj.GetComponentInChildren<Collider>().gameObject.tag = obj.tag;
		
		SelfDrive selfDrive = obj.GetComponent<SelfDrive>();
		if(wayId == 3 || wayId == 7){
			selfDrive.topSpeed = baseSpeed * 5;
		}
		else{
			// Speed grows with distance from lane 4: with baseSpeed 2, lane 4 gets 6, lane 6 gets
			// 10 and lane 0 gets 14, while buses get a flat 10.
			selfDrive.topSpeed = baseSpeed * 3 + Mathf.Abs(wayId - 4) * baseSpeed;
		}
		if(wayId < minReverseWayIndex){
			selfDrive.reverse = true;
		}
		else{
			selfDrive.reverse = false;
		}
		// forwardVector points at the lane's last waypoint, so the car starts at full topSpeed
		// along its lane.
		selfDrive.transform.forward = forwardVector;
		selfDrive.rigidbody.velocity = selfDrive.transform.forward * selfDrive.topSpeed;
		selfDrive.wayLine = wayId;
		selfDrive.roadGenerator = roadGenerator;
		selfDrive.currentRoad = currentGeneratingRoad;
		selfDrive.swearSource = swearSource;
		selfDrive.SetupWaypoints();
		selfDrive.SetupShadow();
		selfDrive.dolmus = car;
		createdObjects.Add(obj);
		renderers.Add(obj.GetComponentInChildren<Renderer>());
		hasVisibled.Add(false);
		
		// Wraps at totalVehicles, so the index stays below the reserved bus prefab; it also
		// advances after a bus spawn.
		currentCarCreationIndex = (currentCarCreationIndex + 1) % totalVehicles;
	}
	
	/// <summary>
	/// Places the police car 6 units behind the player at edsPositionX, on lane 6 when the player
	/// is at positive X and on lane 2 otherwise, with the player's topSpeed. Its rotation is
	/// identity, so its starting velocity points along world +Z.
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
		edsDriveScript.topSpeed = carScript.topSpeed;
		edsDriveScript.rigidbody.velocity = edsDriveScript.transform.forward * edsDriveScript.topSpeed;
		
		edsDriveScript.reverse = false;
		edsDriveScript.isEDSPolice = true;
		edsDriveScript.isEDSEmpty = false;
		edsDriveScript.wayLine = wayId;
		edsDriveScript.roadGenerator = roadGenerator;
		edsDriveScript.currentRoad = currentGeneratingRoad;
		edsDriveScript.dolmus = car;
		edsDriveScript.SetupWaypoints();
		edsDriveScript.SetupShadow();
	}

	/// <summary>
	/// Makes one spawn attempt on the lane rolled by the previous call, then rolls the lane for the
	/// next call. When the player is crashed or a bus lane is rejected, it returns without updating
	/// lastCreation, so Update retries on the next frame instead of waiting trafficPeriod.
	/// </summary>
	private void createVehicleWithRayCast(){
		if(dolmusController.crashed){
		}
		else{
			
			if(creatingWayId == 3 || creatingWayId == 7){
				if(!roads[currentGeneratingRoad].isMetrobus){
					creatingWayId = Random.Range(0, generatingLineCount);
					return;
				}
				else if(createdMetrobus >= totalMetrobus){
					creatingWayId = Random.Range(0, generatingLineCount);
					return;
				}
			}
			
			float creatingZ = car.position.z + generateDistance;
			
			UpdateWaypoints();
			// With car Z 100, generateDistance 50, first waypoint Z 120 and roadPartLength 60,
			// this is 0.5, so startX 2 and endX 4 give creatingX 3.
			float percentage = (creatingZ - currentGeneratingWaypoints[creatingWayId][0].position.z)/roadGenerator.roadPartLength;
			float startX = currentGeneratingWaypoints[creatingWayId][0].position.x;
			float endX;
			Vector3 endPosition;
			if(!roads[currentGeneratingRoad].isArc){
				endPosition = currentGeneratingWaypoints[creatingWayId][roadGenerator.waypointPerRoad-1].position;
			}
			else{
				endPosition = currentGeneratingWaypoints[creatingWayId][arcWaypointPerRoad-1].position;
			}
			endX = endPosition.x;
			float creatingX = startX + (endX-startX) * percentage; //Linair interolation between start and end waypoints
			
			
			Vector3 startVector = new Vector3(creatingX, creationPointY, creatingZ - generateMarginZ * 0.5f);
			
			// A hit anywhere along the lane near the spawn point cancels this attempt.
			if(Physics.Raycast(startVector, Vector3.forward, generateMarginZ)){

			}
			else{
				Vector3 wayVector = new Vector3(creatingX - generateMarginX * 0.5f, creationPointY, creatingZ);
				if(creatingWayId == 3 || creatingWayId == 7){
					float carSize = 0.5f;
					// Buses get a narrower probe: with generateMarginX 1.5 the start moves from
					// creatingX-0.75 to creatingX-0.25, and the 0.5-long ray ends at
					// creatingX+0.25.
					wayVector.x += generateMarginX * 0.5f - carSize*0.5f;
					if(Physics.Raycast(wayVector, Vector3.right, carSize)){
					}
					else{
						// Bus spawns skip the probability roll and count toward the totalMetrobus
						// cap.
						Vector3 creationPosition = new Vector3(creatingX, creationPointY, creatingZ);
						createVehicle(creationPosition, creatingWayId, (endPosition - creationPosition).normalized);
						createdMetrobus ++;
					}
				}
				else if(Physics.Raycast(wayVector, Vector3.right, generateMarginX)){
				}
				else{
					Vector3 creationPosition = new Vector3(creatingX, creationPointY, creatingZ);
					
					// Chance scales with the player's speed fraction: 0.5 at half of topSpeed
					// gives 0.25, and the roll takes 99 values from 0 to 0.98, so 25 of them
					// spawn.
					float realProbability = generatingProbabality * Mathf.Clamp01(dolmusController.velocity/dolmusController.topSpeed);
					if(Random.Range(0, 99)/100.0f < realProbability){
						createVehicle(creationPosition, creatingWayId, (endPosition - creationPosition).normalized);
					}
				}
			}
			
			creatingWayId = Random.Range(0, generatingLineCount);
			lastCreation = Time.time;
		}
	}


	private void Update(){
		// Spawns are attempted only after trafficPeriod, only below MAX_VEHICLE and only while the
		// player moves faster than minCarVelocityForCreation.
		if(Time.time - lastCreation > trafficPeriod){
			numberOfVehicles = createdObjects.Count;
			if(numberOfVehicles < MAX_VEHICLE){
				if(car.rigidbody.velocity.magnitude > minCarVelocityForCreation){
					createVehicleWithRayCast();
				}
			}

			// After warmupTime, on frames that pass the period check, this moves the probability 4
			// percent of the way to probabalityLimit, so 0.2 toward 0.6 becomes 0.216. Passing 0.3
			// or 0.4 raises MAX_VEHICLE to MIN_VEHICLE+3 or +4.
			if(Time.time - startingTime > warmupTime && Time.time - second > 1){
				generatingProbabality = Mathf.Lerp(generatingProbabality, probabalityLimit, 0.04f);
				if(generatingProbabality > 0.4f){
					MAX_VEHICLE = MIN_VEHICLE + 4;
				}
				else if(generatingProbabality > 0.3f){
					MAX_VEHICLE = MIN_VEHICLE + 3;
				}

				second = Time.time;
			}
		}
		
		RemovePassedCars();

		// Crashed traffic is reset once per blink; setting the flag stops repeats on later frames.
		if(!dolmusController.resetAfterBlinking && dolmusController.isBlinking){
			ResetCrashedCars();
			dolmusController.resetAfterBlinking = true;
		}

		//No EDS for arc roads
		if(!roads[currentGeneratingRoad].isArc){

			//EDS Police
			if(!isEdsPoliceActive && edsController.isEDSActive()){
				isEdsPoliceActive = true;
				CreateEDSPolice();
			}
			
			// After EDS ends, the police car speeds toward twice the player's topSpeed once it is
			// more than 3 units to the side, and it is deactivated when it goes off screen.
			if(isEdsPoliceActive && !edsController.isEDSActive()){
				if(Mathf.Abs(edsPolice.transform.position.x - car.position.x) > 3){
					edsDriveScript.topSpeed = Mathf.Lerp(edsDriveScript.topSpeed, dolmusController.topSpeed*2, Time.deltaTime);
					edsDriveScript.isEDSEmpty = true;
				}
				
				if(!edsPoliceRenderer.isVisible){
					edsPolice.SetActive(false);
					isEdsPoliceActive = false;
				}
			}
		}
		else{
			// On arc roads the police car is slowed toward zero each frame.
			edsDriveScript.topSpeed = Mathf.Lerp(edsDriveScript.topSpeed, 0, Time.deltaTime);
			edsDriveScript.isEDSEmpty = true;
		}
	}
	
	/// <summary>
	/// A car must be marked seen before it can be removed as passed. A seen car that is off screen
	/// is destroyed when it is more than removeDistance behind the player or below Y 0, but the two
	/// tracked buses wait for 20 times removeDistance. A crashed car that was never seen is
	/// destroyed once it is off screen.
	/// </summary>
	private void RemovePassedCars(){
		for(int i=0 ; i<renderers.Count ; i++){
			SelfDrive carScript = (createdObjects[i] as GameObject).GetComponent<SelfDrive>();
			if((bool)hasVisibled[i]){
				if(!((Renderer)renderers[i]).isVisible){
					Vector3 position = (createdObjects[i] as GameObject).transform.position;
					if(System.Object.ReferenceEquals(metrobus1, createdObjects[i] as GameObject)){
						if(car.position.z - position.z > 20.0f*removeDistance){
							Spawner.Destroy (createdObjects[i] as GameObject);
							createdObjects.RemoveAt(i);
							hasVisibled.RemoveAt(i);
							renderers.RemoveAt(i);	
							metrobus1 = null;
						}
					}
					else if(System.Object.ReferenceEquals(metrobus2, createdObjects[i] as GameObject)){
						if(car.position.z - position.z > 20.0f*removeDistance){
							Spawner.Destroy (createdObjects[i] as GameObject);
							createdObjects.RemoveAt(i);
							hasVisibled.RemoveAt(i);
							renderers.RemoveAt(i);	
							metrobus2 = null;
						}
					}
					else if(car.position.z - position.z > removeDistance || (createdObjects[i] as GameObject).transform.position.y < 0){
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
