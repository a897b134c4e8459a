using UnityEngine;
using System.Collections.Generic;

//A class to store actual transform and corresponding information
public class Road{
	public Transform roadTransform;
	public Transform[][] waypoints;
	
	public bool isArc;
	public bool isBridge;
	public bool isMetrobus;
	public bool isBosphorus;
	
	public bool isNoEDSCarZoneStart;
	public bool isNoEDSCarZoneEnd;
	
	public Road(){
		waypoints = null;
		roadTransform = null;
		
		isArc = false;
		
		isBridge = false;
		
		isMetrobus = false;
		
		isBosphorus = false;
	}
}

/// <summary>
/// Keeps four road pieces in a row along z. When the dolmus passes the second piece plus a margin,
/// the first piece is recycled to the front.
/// </summary>
public class RoadGenerator : MonoBehaviour {
	private const int displayingRoadCount = 4;
	public Road[] displayingRoads = new Road[displayingRoadCount];
	public List<Transform> roads;
	private Road[] roadList;
	private int roadListLength;
	private Transform dolmus;
	
	//The index for road list, pointing the end road.
	//Not incremented actually, increment at the front of the road.
	public int currentRoad;
	
	public DolmusSelection dolmusSelector;

	//Public properties for fastly changing constants of road like many waypoints in a road.
	public float roadPartLength;
	public float roadPartDestroyMargin;
	public int waypointPerRoad;


	// Remeber the positions of the Kukas to reset them whem the arabas endless loop.  
	private Vector3[] kukaPositions;
	private GameObject[] kukas;
	//Scene 3 has seperate allocation of roads like metrobus
	private bool endlessRoad;

	private bool isEDSPoliceAllowed;

	//EndingRoad
	public bool roadEnded;
	private int loopingRoadCount;

	//PolisAndKuka vars
	public GameObject polisAndKukaRight;
	public GameObject polisAndKukaLeft;
	public int polisAndKukaProbabality; 
	
	/// <summary>
	/// Order matters: roads must be filtered before waypoints are built, and waypoints must exist
	/// before display placement and police spawning use them.
	/// </summary>
	void Awake(){
		
		dolmus = dolmusSelector.dolmusList[dolmusSelector.selectedDolmus].transform;
		//Polis and Kukalar are appearing on the way randomly.
		isEDSPoliceAllowed = true;
		//Remember the kuka positions.
		SetupKukas();
		SetupRoads();
		SetupWaypoints();
		SetupDisplayingRoad();
	}
	
	void SetupKukas(){
		//A bit tricky, we need to remember the position of kuka to put it to the original position when we came back
		// to the first road after the ending.
		kukas = GameObject.FindGameObjectsWithTag ("Kuka");
		kukaPositions = new Vector3[kukas.Length];
		for(int i = 0; i < kukas.Length; i ++){
			kukaPositions[i] = kukas[i].transform.localPosition;
		}
	}
	
	void UpdateKukas(){
		for(int i = 0; i < kukas.Length; i ++){
			kukas[i].transform.localPosition = kukaPositions[i];
			kukas[i].transform.rotation = Quaternion.identity;
			kukas[i].transform.rigidbody.velocity = Vector3.zero;
			kukas[i].transform.rigidbody.angularVelocity = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Children not named "PART" are dropped. Pieces before the first PART17 count toward
	/// loopingRoadCount, and PART17 itself is included in that count.
	/// </summary>
	void SetupRoads(){
		int index = 0;
		
		while(index < roads.Count){
			if(!roads[index].name.StartsWith("PART")){
				roads.RemoveAt(index);
			}
			else{
				index ++;
			}
		}
		//Move all road parts into roadList to be freely distrabute them.
		roadList =  new Road[roads.Count];
		bool countLoop = true;

		for(int i = 0; i < roadList.Length; i ++){
			roadList[i] = new Road();

			if(countLoop){
				loopingRoadCount ++;		//Total number of roads in looping part without ending of the scene 1.
			                           //Used for endless road.
			}
			//Arc is a different layout in a road. Has to be specially dealed.
			if(roads[i].name.Equals("PART18Arc1") || roads[i].name.Equals("PART19Arc2")){
				roadList[i].isArc = true;
			}
			//Metrobus Road has no door control turrels, bulls reactions and polis and kuka altenative positions.
			else if(roads[i].name.StartsWith("PART09") || roads[i].name.Equals("PART08_MBus 2")){
				roadList[i].isMetrobus = true;
			}
			//End of the looping road in scene 1
			else if(roads[i].name.StartsWith("PART17")){
				countLoop = false;
			}

			//Start and end of Bosphorus were EDS is not allowed.
			else if(roads[i].name.StartsWith("PART07_MBusEnter 1")){
				roadList[i].isNoEDSCarZoneStart = true;
			}
			else if(roads[i].name.StartsWith("PART11")){
				roadList[i].isNoEDSCarZoneEnd = true;
			}
		
			//The biggest bridge 
			else if(roads[i].name.StartsWith("PART2")){
				roadList[i].isBridge = true;
			}
			roadList[i].roadTransform = roads[i];

		}
		roadListLength = roadList.Length;
		roads = null;
	}
	
	/// <summary>
	/// currentRoad starts at 3 because pieces 0 to 3 are already shown. The list therefore needs at
	/// least four pieces.
	/// </summary>
	void SetupDisplayingRoad(){
		//First Deactivate all roads
		for (int i = 0; i < roadList.Length; i++) {
			roadList[i].roadTransform.gameObject.SetActive(false);
		}
		//Setting the positions of Displaying roads and activate them.
		for(int i = 0; i < displayingRoadCount; i ++){
			displayingRoads[i] = roadList[i];
			displayingRoads[i].roadTransform.gameObject.SetActive(true);
		}
		
		Vector3 temp = displayingRoads[0].roadTransform.position;
		for(int i = 1; i < displayingRoadCount; i ++){
			temp.z += roadPartLength;
			displayingRoads[i].roadTransform.position = temp;
		}
		
		currentRoad = 3;
	}

	void Update(){
		//When distance between the dolmus and starting road is bigger then a margin,
		//update displaying roads.
		if(dolmus.position.z > displayingRoads[1].roadTransform.position.z + roadPartLength + roadPartDestroyMargin){
			displayingRoads[0].roadTransform.gameObject.SetActive(false);
			for(int i = 0; i < displayingRoadCount-1; i ++){
				displayingRoads[i] = displayingRoads[i+1];
			}
			currentRoad ++;
			//Endless since last scene3 road comes before repeating the loop of roads.
			if(endlessRoad){
				if(currentRoad >= loopingRoadCount){
					currentRoad = 0;
					UpdateKukas();
				}
			}
			//If ending is not played repeat flying to first road.
			else if(currentRoad >= roadListLength){
				currentRoad = 0;
				UpdateKukas();
				endlessRoad = true;
			}
			displayingRoads[displayingRoadCount - 1] = roadList[currentRoad];
			Vector3 temppos = displayingRoads[2].roadTransform.position;
			temppos.z+=roadPartLength;
			displayingRoads[displayingRoadCount - 1].roadTransform.position = temppos;
			displayingRoads[displayingRoadCount - 1].roadTransform.gameObject.SetActive(true);
            
            /*EDS DOOR TURRELS*/
			//There are some areas where EDS doors are disabled.
			if(displayingRoads[3].isNoEDSCarZoneStart){
				isEDSPoliceAllowed = false;
			}
			else if(displayingRoads[3].isNoEDSCarZoneEnd){
				isEDSPoliceAllowed = true;
			}
            /*EDS DOOR TURRELS*/
			//Add some patrol polis and kuka on the way.
			if(isEDSPoliceAllowed 
			   && !displayingRoads[3].isMetrobus 
			   && !displayingRoads[3].isArc
			   && !displayingRoads[3].isBridge){
				int randomVal = Random.Range(0,100);
				if(!polisAndKukaRight.activeSelf && randomVal < polisAndKukaProbabality){
					Vector3 tempPolisAndKuka = polisAndKukaRight.transform.position;
					// Police are placed using waypoint rows 7 and 3, column 1 of the new front
					// piece, so those rows must exist.
					tempPolisAndKuka.x = displayingRoads[3].waypoints[7][1].position.x;
					tempPolisAndKuka.z = displayingRoads[3].waypoints[7][1].position.z;
					polisAndKukaRight.transform.position = tempPolisAndKuka;
					polisAndKukaRight.SetActive(true);
				}
				randomVal = Random.Range(0,100);
				if(!polisAndKukaLeft.activeSelf && randomVal < polisAndKukaProbabality){
					Vector3 tempPolisAndKuka = polisAndKukaLeft.transform.position;
					tempPolisAndKuka.x = displayingRoads[3].waypoints[3][1].position.x;
					tempPolisAndKuka.z = displayingRoads[3].waypoints[3][1].position.z;
					polisAndKukaLeft.transform.position = tempPolisAndKuka;
					polisAndKukaLeft.SetActive(true);
				}
			}
		}
	}
	/// <summary>
	/// Waypoint names give the column in the first letter (A=0) and the row in the last digit. In
	/// normal pieces, digit 0 stands for row 10.
	/// </summary>
	void SetupWaypoints(){
		//Create waypoints for roads, create true hierarcy for AI to do easy coding.
		
		for(int r = 0; r < roadListLength; r++){
			// Arc pieces use a fixed 8x8 grid under "ArcWaypoints" instead of sizing from the
			// child count.
			if(roadList[r].roadTransform.name.Equals("PART18Arc1") || roadList[r].roadTransform.name.Equals("PART19Arc2")){
				Transform[] trns = roadList[r].roadTransform.FindChild("ArcWaypoints").GetComponentsInChildren<Transform>();
				int rowPerRoad = 8;
				int waypointPerRow = 8;
				roadList[r].waypoints = new Transform[rowPerRoad][];
				for(int i = 0; i < rowPerRoad; i ++){
					roadList[r].waypoints[i] = new Transform[waypointPerRow];	
				}
				for(int i = 0; i < trns.Length;i ++){
					char st = trns[i].name[0];
					
					int buildingIndex = st - 'A';
					string str = trns[i].name.Substring(trns[i].name.Length - 1);
					int res;
					if(int.TryParse(str, out res)){
						roadList[r].waypoints[res-1][buildingIndex] = trns[i];
					}
				}
			}
			else{
				Transform[] trns = roadList[r].roadTransform.FindChild("Waypoints").GetComponentsInChildren<Transform>();
				// GetComponentsInChildren includes the parent "Waypoints" transform itself. Its
				// last character is usually not a digit, so it is skipped.
				int rowPerRoad = trns.Length/waypointPerRoad;
				roadList[r].waypoints = new Transform[rowPerRoad][];
				for(int i = 0; i < rowPerRoad; i ++){
					roadList[r].waypoints[i] = new Transform[waypointPerRoad];	
				}
				for(int i = 0; i < trns.Length;i ++){
					char st = trns[i].name[0];
					
					int buildingIndex = st - 'A';
					string str = trns[i].name.Substring(trns[i].name.Length - 1);
					int res;
					if(int.TryParse(str, out res)){
						if(res == 0){
							res = 10;
						}
						roadList[r].waypoints[res-1][buildingIndex] = trns[i];
					}
				}
			}
		}
	}
	
	
}
