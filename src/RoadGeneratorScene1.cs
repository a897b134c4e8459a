using UnityEngine;
using System.Collections;

//SCEN1 ROADGENERATOR an addidtional version of ROAD GENERATOR for SCEN1
//EDS AND SPECIFAL ZONES eliminated
public class RoadGeneratorScene1 : MonoBehaviour {
	private const int displayingRoadCount = 4;
	public Road[] displayingRoads = new Road[displayingRoadCount];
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

	//PolizAndKukaVary
	public GameObject polisAndKukaRight;
	public GameObject polisAndKukaLeft;
	public int polisAndKukaProbabality; 
	
	void Awake(){
		
		dolmus = dolmusSelector.dolmusList[dolmusSelector.selectedDolmus].transform;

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
	/// Pieces are found as children of this object whose names start with "PART", in hierarchy
	/// order. Unlike RoadGenerator, no flags are set.
	/// </summary>
	void SetupRoads(){
		//This part of the code leaves the PART in scene road generator in a list into the RoadList
		//by compairing the names of the childrem.
		ArrayList children = new ArrayList(base.gameObject.GetComponentsInChildren<Transform> ());
		
		int index = 0;
		
		while(index < children.Count){
			if(!((Transform)children[index]).name.StartsWith("PART")){
				children.RemoveAt(index);
			}
			else{
				index ++;
			}
		}
		//Move all road parts transforms into roadList to be freely distrabute them.

		roadList =  new Road[children.Count];
		int j = 0;
		// j starts equal to i and grows with it, so each child maps to the same index.
		for(int i = j; i < roadList.Length; i ++){
			if(roadList[j] == null){
				roadList[j] = new Road();
			}
			
			roadList[j].roadTransform = (Transform) children[i];
			j ++;
		}
		roadListLength = roadList.Length;
	
	}
	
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
			// Each piece is placed 0.01 short of its length so neighbours overlap slightly, for
			// example 50 becomes a 49.99 spacing.
			temp.z += roadPartLength - 0.01f;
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
			//If ending is not played repeat flying to first road.
			if(currentRoad >= roadListLength){
				currentRoad = 0;
				UpdateKukas();
			}
			displayingRoads[displayingRoadCount - 1] = roadList[currentRoad];
			Vector3 temppos = displayingRoads[2].roadTransform.position;
			temppos.z+=roadPartLength - 0.01f;
			displayingRoads[displayingRoadCount - 1].roadTransform.position = temppos;
			displayingRoads[displayingRoadCount - 1].roadTransform.gameObject.SetActive(true);
			//Add some patrol polis and kuka on the way.
			int randomVal = Random.Range(0,100);
			if(!polisAndKukaRight.activeSelf && randomVal < polisAndKukaProbabality){
				Vector3 tempPolisAndKuka = polisAndKukaRight.transform.position;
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
	void SetupWaypoints(){
		//Create waypoints for roads, create true hierarcy for AI to do easy coding.

			for(int r = 0; r < roadListLength; r++){
				Transform[] trns = roadList[r].roadTransform.FindChild("Waypoints").GetComponentsInChildren<Transform>();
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
						// Here digit 0 is not mapped to row 10. A name ending in 0 gives index -1
						// and throws.
						roadList[r].waypoints[res-1][buildingIndex] = trns[i];
					}
				}
			}
		}
		
}
