/*
 * Spawns, configures and removes AI traffic around the selected dolmus, on the road at index 2 of
 * RoadGeneratorScene3's displayed roads. Awake makes INIT_VEHICLE spawn attempts and Update
 * retries every trafficPeriod seconds. Each attempt picks a lane, projects a point
 * generateDistance ahead onto it, checks it for room with raycasts and passes it to createVehicle,
 * which spawns a prefab and sets up its SelfDrive. Vehicles, their renderers and a seen-once flag
 * sit in three parallel lists that RemovePassedCars trims together.
 */
using System.Collections;
using UnityEngine;

public class TrafficManagerScene3 : MonoBehaviour {

	private Transform car;

	public DolmusSelection dolmusSelector;
	public GameObject[] prefabs;

	// Limit values
	public int MAX_VEHICLE;
	/// <summary>
	/// Update overwrites MAX_VEHICLE with MIN_VEHICLE + 3 or + 4 as spawn probability rises.
	/// </summary>
	public int MIN_VEHICLE;
	public int INIT_VEHICLE;

	public float removeDistance;

	// Counter values
	private int totalVehicles;
	private int numberOfVehicles;

	// Creation values
	public float generateDistance;
	public float trafficPeriod;
	private float lastCreation;
	public int minReverseWayIndex;
	public float generatingProbabality;
	/// <summary>
	/// Cycles through 0 to prefabs.Length - 2, because createVehicle advances it modulo
	/// totalVehicles.
	/// </summary>
	private int currentCarCreationIndex;

	// Generating material
	private SimpleCarController dolmusController;
	public RoadGeneratorScene3 roadGeneratorScene3;
	private Road[] roads;
	// Current generating road's waypoints, arranged by lines
	private Transform[][] currentGeneratingWaypoints;

	public float baseSpeed;
	private int createdMetrobus;
	private int creatingWayId;
	private float second;

	// General 
	public float probabalityLimit;

	// Metrobus game objects
	GameObject metrobus1;
	/// <summary>
	/// At most two metrobuses are tracked; RemovePassedCars gives them twenty times the normal
	/// removal distance.
	/// </summary>
	GameObject metrobus2;

	// when game starts
	public float warmupTime;
	private float startingTime;

	public SwearSource swearSource;
	public EDSController edsController;
	public GameObject edsPolice;
	public Renderer edsPoliceRenderer;
	private bool isEdsPoliceActive;

	SelfDrive edsDriveScript;

	public bool isiPad1;

	private ArrayList createdObjects = new ArrayList();
	private ArrayList renderers = new ArrayList();
	private ArrayList hasVisibled = new ArrayList();

	// Waypoint value for Arc Roads
	private int currentGeneratingRoad = 2;
	private int generatingLineCount = 8;
	private int arcWaypointPerRoad = 8;

	// Generating conditions values
	private float generateMarginZ = 38;
	private float generateMarginX = 1.5f;
	private int totalMetrobus = 2;
	private float minCarVelocityForCreation = 1;
	private float creationPointY = 0.78f;
	/*
	 * Find the son waypoint for creating vehicle
	 * Look for traffic(raycast)
	 * Spawn vehicle dynamically
	 * Set forward vehicle's forward vector
	 * Get renderers and create bool array, and do same process at next frame
	 * */
	void Awake () {
		car = dolmusSelector.dolmusList[dolmusSelector.selectedDolmus].transform;
		dolmusController = car.gameObject.GetComponent<SimpleCarController>();

		// The last prefab is kept for lanes 3 and 7; for example, 6 prefabs give regular cars
		// indices 0 to 4.
		totalVehicles = prefabs.Length-1;

		UpdateWaypoints();

		// Each pass is only an attempt, since raycasts, lane rules and the speed-scaled roll can
		// each skip it.
		for (int i = 0; i < INIT_VEHICLE; i++) {
			createVehicleWithRayCast ();
		}

		lastCreation = Time.time;
		startingTime = lastCreation;
		second = lastCreation;

		isEdsPoliceActive = false;
		edsDriveScript = edsPolice.GetComponent<SelfDrive> ();

	}

	void UpdateWaypoints(){
		roads = roadGeneratorScene3.displayingRoads;
		currentGeneratingWaypoints = roads [currentGeneratingRoad].waypoints;
		// createdMetrobus is cleared only here, when the generating road is not a metrobus road,
		// so the cap of two refills then.
		if (!roads [currentGeneratingRoad].isMetrobus)
			createdMetrobus = 0;
	}

	void createVehicle(Vector3 position, int wayId, Vector3 forwardVector){
		var rotation = Quaternion.identity;
		// Lanes below minReverseWayIndex are reverse lanes: turned 180 degrees here and flagged
		// reverse below.
		if (wayId < minReverseWayIndex)
			rotation.eulerAngles = Vector3.up * 180;
		
		GameObject newVehicle;
		// Lanes 3 and 7 always take the last prefab. On arc roads, the iPad1 path swaps index 0
		// for 1, while the other path adds 4 to indices below 4. Otherwise the rotating index is
		// used as is.
		if (wayId == 3 || wayId == 7) {
			newVehicle = Spawner.Spawn(prefabs [prefabs.Length-1], position, rotation);
		} else if (roads [currentGeneratingRoad].isArc) {
			if (isiPad1) {
				if (currentCarCreationIndex == 0)
					newVehicle = Spawner.Spawn (prefabs [currentCarCreationIndex + 1], position, rotation);
				else
					newVehicle = Spawner.Spawn (prefabs [currentCarCreationIndex], position, rotation);
			} else {
				if (currentCarCreationIndex < 4)
					newVehicle = Spawner.Spawn (prefabs [currentCarCreationIndex + 4], position, rotation);
				else
					newVehicle = Spawner.Spawn (prefabs [currentCarCreationIndex], position, rotation);
			}
		} else
			newVehicle = Spawner.Spawn (prefabs [currentCarCreationIndex], position, rotation);
		
		if (roads [currentGeneratingRoad].isMetrobus && (wayId == 3 || wayId == 7)) {
			if (metrobus1 == null)
				metrobus1 = newVehicle;
			else if (metrobus2 == null)
				metrobus2 = newVehicle;
		}

		newVehicle.GetComponentInChildren<Collider> ().gameObject.tag = newVehicle.tag;

		// Metrobus lanes get 5 × baseSpeed. Other lanes get 3 × baseSpeed plus one baseSpeed per
		// lane away from lane 4, so lane 0 gets 7 ×, lane 4 gets 3 × and lane 6 gets 5 ×.
		SelfDrive selfDrive = newVehicle.GetComponent<SelfDrive>();
		
		// Set Velocity, direction and others
		if (wayId == 3 || wayId == 7)
			selfDrive.topSpeed = baseSpeed * 5;
		else
			selfDrive.topSpeed = 3 * baseSpeed + Mathf.Abs (wayId - 4) * baseSpeed;
		if (wayId < minReverseWayIndex) {
			selfDrive.reverse = true;
		} else {
			selfDrive.reverse = false;
		}
		
		selfDrive.transform.forward = forwardVector;
		selfDrive.rigidbody.velocity = selfDrive.transform.forward * selfDrive.topSpeed;
		
		selfDrive.wayLine = wayId;
		selfDrive.roadGeneratorScene3 = roadGeneratorScene3;
		selfDrive.currentRoad = currentGeneratingRoad;
		
		selfDrive.swearSource = swearSource;

		selfDrive.SetupWaypoints ();
		selfDrive.SetupShadow ();

		selfDrive.dolmus = car;

		createdObjects.Add (newVehicle);
		renderers.Add (newVehicle.GetComponentInChildren<Renderer> ());
		hasVisibled.Add (false);
		
		currentCarCreationIndex = (currentCarCreationIndex+1)%totalVehicles;
	}

	void CreateEDSPolice(){
		int line;
		// The police takes lane 6 when the dolmus is right of x = 0 and lane 2 otherwise. It is
		// placed at edsPositionX, 6 units behind the dolmus, starting at its topSpeed.
		if (car.position.x > 0)
			line = 6;
		else
			line = 2;

		edsPolice.SetActive (true);

		Vector3 position = car.transform.position;
		position.x = dolmusController.edsPositionX;
		position.y = creationPointY;
		position.z -= 6;
		edsPolice.transform.position = position;
		edsPolice.transform.rotation = Quaternion.identity;
		edsPolice.GetComponentInChildren<Collider> ().gameObject.tag = edsPolice.tag;

		var dolmusCarController = car.GetComponentInChildren<SimpleCarController> ();
		edsDriveScript.topSpeed = dolmusCarController.topSpeed;
		edsDriveScript.rigidbody.velocity = edsDriveScript.transform.forward * edsDriveScript.topSpeed;
		edsDriveScript.reverse = false;
		edsDriveScript.isEDSPolice = true;

		edsDriveScript.isEDSEmpty = false;
		edsDriveScript.wayLine = line;
		edsDriveScript.roadGeneratorScene3 = roadGeneratorScene3;
		edsDriveScript.currentRoad = currentGeneratingRoad;
		edsDriveScript.dolmus = car;

		edsDriveScript.SetupWaypoints ();
		edsDriveScript.SetupShadow ();

	}


	void createVehicleWithRayCast(){
		if (!dolmusController.crashed) {
			// A metrobus lane on a non-metrobus road, or with two metrobuses already made, only
			// rerolls the lane. It returns without stamping lastCreation, so Update tries again
			// next frame.
			if (creatingWayId == 3 || creatingWayId == 7) {
				if (!roads [currentGeneratingRoad].isMetrobus) {
					creatingWayId = Random.Range (0, generatingLineCount);
					return;
				}
				if (createdMetrobus >= totalMetrobus) {
					creatingWayId = Random.Range (0, generatingLineCount);
					return;
				}
			}

			float positionZ = car.position.z+generateDistance;

			UpdateWaypoints ();

			// The spawn point's fraction along the road part, measured in z from the lane's first
			// waypoint, interpolates x between the first and last waypoints. For example, x 0 to
			// 2, first z 100, positionZ 150 and roadPartLength 100 give 0.5 and positionX 1.
			float lerpValue = (positionZ - currentGeneratingWaypoints [creatingWayId] [0].position.z)/roadGeneratorScene3.roadPartLength;

			float startX = currentGeneratingWaypoints [creatingWayId] [0].position.x;
			float endX;

			Vector3 endPosition;
			if (!roads [currentGeneratingRoad].isArc) {
				endPosition = currentGeneratingWaypoints [creatingWayId] [roadGeneratorScene3.waypointPerRoad - 1].position;
			}
			else{
				endPosition = currentGeneratingWaypoints [creatingWayId] [arcWaypointPerRoad - 1].position;
			}
			endX = endPosition.x;

			float positionX =startX + (endX - startX) * lerpValue;

			Vector3 startVector = new Vector3 (positionX, creationPointY, positionZ - generateMarginZ * 0.5f);

			// Casts 38 units along +z from 19 behind the spawn point, a stretch centred on it; any
			// hit cancels the spawn.
			if (!Physics.Raycast (startVector, Vector3.forward, generateMarginZ)) {

				Vector3 wayVector = new Vector3 (positionX - generateMarginX * 0.5f, creationPointY, positionZ);

				if (creatingWayId == 3 || creatingWayId == 7) {
					float carSize = 0.5f;
					// Moves the start 0.5 right, so the sideways ray covers 0.5 units centred on
					// positionX instead of the 1.5-unit lane.
					wayVector.x += generateMarginX * 0.5f - carSize * 0.5f;

					if (!Physics.Raycast (wayVector, Vector3.right, carSize)) {
						Vector3 position = new Vector3 (positionX, creationPointY, positionZ);
						createVehicle (position, creatingWayId, (endPosition - position).normalized);
						createdMetrobus++;
					}
				} else {
					if (!Physics.Raycast (wayVector, Vector3.right, generateMarginX)) {
						Vector3 position = new Vector3 (positionX, creationPointY, positionZ);

						float probabality = generatingProbabality * Mathf.Clamp01 (dolmusController.velocity / dolmusController.topSpeed);

						// Integer Random.Range excludes 99, so the roll runs 0.00 to 0.98; with
						// 0.5 base chance at half top speed, probabality 0.25 spawns on 25 of 99
						// values.
						if (Random.Range (0, 99) / 100.0f < probabality)
								createVehicle (position, creatingWayId, (endPosition - position).normalized);
					}
				}
			}

			creatingWayId = Random.Range (0, generatingLineCount);
	
			lastCreation = Time.time;
		}
	}

	void Update () {
		// lastCreation moves only when createVehicleWithRayCast completes, so this block runs
		// every frame while the cap is reached or the dolmus is slow.
		if (Time.time - lastCreation > trafficPeriod) {
			numberOfVehicles = createdObjects.Count;
			if (numberOfVehicles < MAX_VEHICLE) {
				if (car.rigidbody.velocity.magnitude > minCarVelocityForCreation)
					createVehicleWithRayCast ();
			}

			// After warmupTime, at most once a second, the probability moves 4% towards
			// probabalityLimit, so 0.2 towards 0.6 becomes 0.216. The cap is raised above 0.3 and
			// 0.4 and otherwise left unchanged.
			if (Time.time - startingTime > warmupTime && Time.time -second > 1) {
				generatingProbabality = Mathf.Lerp(generatingProbabality,probabalityLimit,0.04f);
				
				if(generatingProbabality > 0.4f)
					MAX_VEHICLE = MIN_VEHICLE + 4;
				else if(generatingProbabality > 0.3f)
					MAX_VEHICLE = MIN_VEHICLE + 3;
				
				second = Time.time;
				
			}

		}

		RemovePassedCars ();
		
		// The flag limits this reset to once per blink; this class only sets it.
		if (!dolmusController.resetAfterBlinking)
			if(dolmusController.isBlinking){
				ResetCrashedCars();
				dolmusController.resetAfterBlinking = true;
			}
		
		if (!roads [currentGeneratingRoad].isArc) {
			if(!isEdsPoliceActive && edsController.isEDSActive()){
				isEdsPoliceActive = true;
				CreateEDSPolice ();
			}

			if(isEdsPoliceActive && !edsController.isEDSActive()){
				// After EDS ends, a police car over 3 units off in x eases towards twice the
				// dolmus's topSpeed. It is deactivated once its renderer is not visible.
				if(Mathf.Abs(edsPolice.transform.position.x-car.position.x) > 3){
				edsDriveScript.topSpeed =   Mathf.Lerp(edsDriveScript.topSpeed,dolmusController.topSpeed*2,Time.deltaTime);
				edsDriveScript.isEDSEmpty = true;
				}
				
				if(!edsPoliceRenderer.isVisible){
					edsPolice.SetActive(false);
					isEdsPoliceActive = false;
				}
			}
		} else {
			edsDriveScript.topSpeed =   Mathf.Lerp(edsDriveScript.topSpeed,0,Time.deltaTime);
			edsDriveScript.isEDSEmpty = true;
		}
	}

	/// <summary>
	/// Distance removal applies only after a vehicle has been seen once and then goes off-screen.
	/// Regular vehicles go when over removeDistance behind in z or below y = 0, and metrobuses when
	/// over 20 × removeDistance. Unseen crashed vehicles go when invisible.
	/// </summary>
	void RemovePassedCars ()
	{
		for (int i = 0; i < renderers.Count; i++) {

			var driveController = ((GameObject)createdObjects [i]).GetComponent<SelfDrive> ();
			if ((bool)hasVisibled [i]) {
				if (!((Renderer)renderers [i]).isVisible) {

					Vector3 position = ((GameObject)createdObjects [i]).transform.position;
					if (System.Object.ReferenceEquals (metrobus1, (GameObject)createdObjects [i])) {
						if (car.position.z - position.z > 20 * removeDistance) {
							Spawner.Destroy ((GameObject)createdObjects [i]);
							createdObjects.RemoveAt (i);
							hasVisibled.RemoveAt (i);
							renderers.RemoveAt (i);	
							// Clearing the slot lets a later metrobus take it; createdMetrobus is
							// not lowered.
							metrobus1 = null;
						}
					} else if (System.Object.ReferenceEquals (metrobus2, (GameObject)createdObjects [i])) {
						if (car.position.z - position.z > 20 * removeDistance) {
							Spawner.Destroy ((GameObject)createdObjects [i]);
							createdObjects.RemoveAt (i);
							hasVisibled.RemoveAt (i);
							renderers.RemoveAt (i);	
							metrobus2 = null;
						}
					} else if (car.position.z - position.z > removeDistance 
						|| ((GameObject)createdObjects [i]).transform.position.y < 0) {
						Spawner.Destroy ((GameObject)createdObjects [i]);
						createdObjects.RemoveAt (i);
						hasVisibled.RemoveAt (i);
						renderers.RemoveAt (i);	
					}

				}

			} else {

				if (driveController.crashed) { 
					if (!((Renderer)renderers [i]).isVisible) {
						Spawner.Destroy ((GameObject)createdObjects [i]);
						createdObjects.RemoveAt (i);
						hasVisibled.RemoveAt (i);
						renderers.RemoveAt (i);
					}
				} else {
					var driveScript = ((GameObject)createdObjects [i]).GetComponent<SelfDrive> ();
					if (driveScript.crashed) {
						hasVisibled [i] = true;
						driveScript.ResetPosition ();
					} else if (((Renderer)renderers [i]).isVisible)
						hasVisibled [i] = true;

				}
			}
		}
		
	}

	void ResetCrashedCars ()
	{
		for (int i = 0; i < createdObjects.Count; i++) {
			var driveController = ((GameObject)createdObjects [i]).GetComponent<SelfDrive> ();
			if (driveController.crashed) { 
				driveController.ResetPosition ();
			}
		}
	}

}
