/*
 * Streams a fixed sequence of road parts past the player's vehicle by keeping four of them active
 * end to end along z and recycling the one left behind. Awake reads the selected vehicle and
 * records the start positions of objects tagged Kuka. It then builds a Road for each PART child
 * with flags taken from its name, fills each part's waypoint grid from child names, and lays out
 * the first four parts. SetupWaypoints reads the Bosphorus flag set by SetupRoads, and
 * SetupDisplayingRoad needs both to have run. Update watches the vehicle's z, shifts the window by
 * one part and places the next listed part after the last shown one; once the list is used up it
 * starts again from its first part and puts the Kuka objects back. Each shift may also place a
 * left and a right police object on the new part by chance, while the police zone flag allows it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadGeneratorScene3 : MonoBehaviour
{    
    /// <summary>
    /// Size of the active window: four parts are shown at once, and Update and SetupDisplayingRoad
    /// index slots 0 to 3.
    /// </summary>
    private const int displayingRoadCount = 4;

    /// <summary>
    /// Window of shown parts ordered from lowest z in slot 0 to highest in slot 3; entries are the
    /// same Road objects held in roadList, so moving a slot's transform moves that part.
    /// </summary>
    public Road[] displayingRoads = new Road[displayingRoadCount];

    /// <summary>
    /// Candidate parts; SetupRoads keeps only those whose names start with PART, in list order, and
    /// then drops this reference.
    /// </summary>
    public List<Transform> roads;
    private Road[] roadList;
    private int roadListLength;
    
    private Transform dolmus;
    
    /// <summary>
    /// Index in roadList of the part in the last window slot; SetupDisplayingRoad sets it to 3 and
    /// Update advances it on each shift.
    /// </summary>
    public int currentRoad = 0;
    public DolmusSelection dolmusSelector;

    public float roadPartLength;
    public float bosphorusLength;
    public float roadPartDestroyMargin;

    public int waypointPerRoad;
    public int wayPointLengthOnBosphorus;

    /// <summary>
    /// False during the first pass through roadList; set once currentRoad first runs past its end,
    /// after which wrapping uses loopingRoadCount.
    /// </summary>
    private bool endlessRoad;
    
    /// <summary>
    /// Local positions of the Kuka objects captured in SetupKukas, index-matched to kukas and
    /// restored by UpdateKukas when the road wraps.
    /// </summary>
    private Vector3[] kukaPositions;
    private GameObject[] kukas;
    
	public bool roadEnded = false;
    private int loopingRoadCount = 0;

    public GameObject polisAndKukaRight;
    public GameObject polisAndKukaLeft;

    /// <summary>
    /// Chance in percent per side: it is compared with Random.Range(0, 100), which yields 0 to 99,
    /// so 25 spawns on about a quarter of eligible parts and 0 never spawns.
    /// </summary>
    public int polisAndKukaProbabality;
    /// <summary>
    /// Police zone flag: cleared when a zone start part is placed, set again when a zone end part
    /// is placed, and left unchanged by other parts.
    /// </summary>
    private bool isEDSPoliceAllowed;

    void Awake()
	{
        // Read first, since Update compares this vehicle's z against the window every frame.
        dolmus = dolmusSelector.dolmusList[dolmusSelector.selectedDolmus].transform;
        isEDSPoliceAllowed = true;
        SetupKukas();
        SetupRoads();
        SetupWaypoints();
		SetupDisplayingRoad ();
	}

    void SetupKukas()
    {
        // FindGameObjectsWithTag returns only active objects, so Kuka objects enabled later are
        // not restored by UpdateKukas.
        kukas = GameObject.FindGameObjectsWithTag("Kuka");
        kukaPositions = new Vector3[kukas.Length];

        for (int i = 0; i < kukas.Length; i++)
        {
            kukaPositions[i] = kukas[i].transform.localPosition;
        }
    }

    void UpdateKukas()
    {
        for (int i = 0; i < kukas.Length; i++)
        {
            // Puts each object back at its recorded local position and clears rotation and both
            // velocities, so motion from the previous pass does not carry over.
            kukas[i].transform.localPosition = kukaPositions[i];
            kukas[i].transform.rotation = Quaternion.identity;
            kukas[i].transform.rigidbody.velocity = Vector3.zero;
            kukas[i].transform.rigidbody.angularVelocity = Vector3.zero;
        }
    }

	void SetupRoads()
	{
        // Removes non-PART entries in place; the index advances only when nothing is removed,
        // because RemoveAt shifts the next item into position i.
        for (int i = 0; i < roads.Count;)
        {
            if (!roads[i].name.StartsWith("PART"))
            {
                roads.RemoveAt(i);
                continue;
            }

            i++;
        }

		roadList = new Road[roads.Count];

        bool isCounting = true;

		for (int i = 0; i < roadList.Length; i++) 
		{
			roadList[i] = new Road();

            if (isCounting)
            {
                loopingRoadCount++;
            }
            
            // The first name test that matches decides, so a part gets at most one of the
            // metrobus, zone start, zone end, Bosphorus, arc or bridge flags; some tests match a
            // whole name and others only a prefix.
            if (roads[i].name.StartsWith("PART09") || roads[i].name.Equals("PART08_MBus 2") || roads[i].name.StartsWith("PART28") || roads[i].name.Equals("PART27_MBus 2"))
            {
                roadList[i].isMetrobus = true;
            }
            else if (roads[i].name.StartsWith("PART07_MBusEnter 1") || roads[i].name.StartsWith("PART26_MBusEnter 1"))
            {
                roadList[i].isNoEDSCarZoneStart = true;
            } 
            else if (roads[i].name.StartsWith("PART11") || roads[i].name.StartsWith("PART30"))
            {
                roadList[i].isNoEDSCarZoneEnd = true;
            }
            else if (roads[i].name.StartsWith("PART32"))
            {
                roadList[i].isBosphorus = true;
            }
            else if (roads[i].name.Equals("PART13Arc1") || roads[i].name.Equals("PART13Arc2"))
            {
                roadList[i].isArc = true;
            }
            else if (roads[i].name.StartsWith("PART14") ||
                     roads[i].name.StartsWith("PART15") ||
                     roads[i].name.StartsWith("PART16") ||
                     roads[i].name.StartsWith("PART17") ||
                     roads[i].name.StartsWith("PART18") ||
                     roads[i].name.StartsWith("PART19") ||
                     roads[i].name.StartsWith("PART20") ||
                     roads[i].name.StartsWith("PART21") ||
                     roads[i].name.StartsWith("PART22"))
            {
                roadList[i].isBridge = true;
            }

			roadList[i].roadTransform = roads [i];
		}

        // Cached count used by SetupWaypoints and by the first-pass wrap in Update.
        roadListLength = roadList.Length;

		roads = null;
	}

	void SetupDisplayingRoad()
	{
        // Hides every part first, so only the four placed below remain active.
        for (int i = 0; i < roadList.Length; i++)
		{
			roadList[i].roadTransform.gameObject.SetActive(false);
		}

		// Needs at least four parts in roadList, otherwise indexing past its end throws.
		for (int i = 0; i < displayingRoadCount; i++) 
		{
			displayingRoads[i] = roadList[i];
			displayingRoads[i].roadTransform.gameObject.SetActive(true);
		}

		// Lays the parts end to end from the first part's own position, adding bosphorusLength
		// after a Bosphorus part and roadPartLength otherwise; with length 100 and a first part at
		// z 0 the others sit at 100, 200 and 300.
		Vector3 position = displayingRoads [0].roadTransform.position;

		for (int i = 1; i < displayingRoadCount; i++) 
		{
            if (displayingRoads[i - 1].isBosphorus == true)
            {
                position.z += bosphorusLength;
            }
            else
            {
                position.z += roadPartLength;
            }
			displayingRoads [i].roadTransform.position = position;
		}

		// Index 3 is the last part placed, so the next shift loads roadList[4].
		currentRoad = (displayingRoadCount - 1);
	}

	void Update()
	{
        // Length of the part in slot 1; its far end plus the margin is the shift point.
        float roadPartLengthCheck = roadPartLength;

        if (displayingRoads[1].isBosphorus == true)
        {
            roadPartLengthCheck = bosphorusLength;
        }

        // With slot 1 at z 100, length 100 and margin 10, the window shifts once the vehicle
        // passes z 210; at most one shift happens per frame.
        if (dolmus.position.z > displayingRoads[1].roadTransform.position.z + roadPartLengthCheck + roadPartDestroyMargin)
		{
            // Slot 0 is hidden and dropped, then slots 1 to 3 move down one place, leaving slot 3
            // to be refilled.
            displayingRoads[0].roadTransform.gameObject.SetActive(false);

            for (int i = 0; i < displayingRoadCount - 1; i++)
            {
                displayingRoads[i] = displayingRoads[i + 1];
            }

            currentRoad++;

            // The first time currentRoad passes the end of roadList it restarts at 0, the Kuka
            // objects are reset and endlessRoad is set; later passes wrap at loopingRoadCount
            // instead.
            if (endlessRoad)
            {
                if (currentRoad >= loopingRoadCount)
                {
                    currentRoad = 0;
                    UpdateKukas();
                }
            }
            else if (currentRoad >= roadListLength)
            {
                currentRoad = 0;
                UpdateKukas();
                endlessRoad = true;
            }

			// The new last slot reuses that part's Road and transform from roadList and is placed
			// directly after slot 2, one Bosphorus length further if slot 2 is a Bosphorus part.
			displayingRoads[displayingRoadCount - 1] = roadList [currentRoad];

			Vector3 position = displayingRoads[displayingRoadCount - 2].roadTransform.position;

            if (displayingRoads[displayingRoadCount - 2].isBosphorus == true)
            {
                position.z += bosphorusLength;
            }
            else
            {
                position.z += roadPartLength;
            }

			displayingRoads [displayingRoadCount - 1].roadTransform.position = position;
			displayingRoads [displayingRoadCount - 1].roadTransform.gameObject.SetActive (true);

            // Zone flags are read from the newly placed part, so the police rule changes as parts
            // enter the window ahead of the vehicle.
            if (displayingRoads[displayingRoadCount - 1].isNoEDSCarZoneStart)
            {
                isEDSPoliceAllowed = false;
            }
            else if (displayingRoads[displayingRoadCount - 1].isNoEDSCarZoneEnd)
            {
                isEDSPoliceAllowed = true;
            }

            // Police objects only go on ordinary parts: none while inside a zone, and none on
            // metrobus, arc, Bosphorus or bridge parts.
            if (isEDSPoliceAllowed == true && 
                displayingRoads[displayingRoadCount - 1].isMetrobus == false &&
                displayingRoads[displayingRoadCount - 1].isArc == false &&
                displayingRoads[displayingRoadCount - 1].isBosphorus == false &&
                displayingRoads[displayingRoadCount - 1].isBridge == false)
            {
                int randomValue = Random.Range(0, 100);

                // Each side rolls separately and spawns only if its object is not already active;
                // the object keeps its own y and takes x and z from grid entry [7][1] of the new
                // part.
                if (polisAndKukaRight.activeSelf == false && randomValue < polisAndKukaProbabality)
                {
                    Vector3 npcPosition = polisAndKukaRight.transform.position;
                    
                    npcPosition.x = displayingRoads[displayingRoadCount - 1].waypoints[7][1].position.x;
                    npcPosition.z = displayingRoads[displayingRoadCount - 1].waypoints[7][1].position.z;
                    polisAndKukaRight.transform.position = npcPosition;

                    polisAndKukaRight.SetActive(true);
                }

                randomValue = Random.Range(0, 100);

                // The left side uses grid entry [3][1] of the same part.
                if (polisAndKukaLeft.activeSelf == false && randomValue < polisAndKukaProbabality)
                {
                    Vector3 npcPosition = polisAndKukaLeft.transform.position;

                    npcPosition.x = displayingRoads[displayingRoadCount - 1].waypoints[3][1].position.x;
                    npcPosition.z = displayingRoads[displayingRoadCount - 1].waypoints[3][1].position.z;
                    polisAndKukaLeft.transform.position = npcPosition;

                    polisAndKukaLeft.SetActive(true);
                }
            }
        }
	}

	/// <summary>
	/// Builds waypoints[row][column] for each part from child names. The first character is the
	/// column letter, so 'A' becomes 0, and the last character gives the waypoint row.
	/// </summary>
	void SetupWaypoints()
	{
		// Row is the grid's first index and column its second; SelfDrive later takes one row as
		// its lane and walks its columns in order.
		for (int i = 0; i < roadListLength; i++)
		{
            if (roadList[i].roadTransform.name.Equals("PART13Arc1") ||
                roadList[i].roadTransform.name.Equals("PART13Arc2"))
            {
                // GetComponentsInChildren also returns the ArcWaypoints transform itself; its name
                // ends in a letter, so TryParse fails and it is skipped.
                Transform[] partWaypoints = roadList[i].roadTransform.FindChild("ArcWaypoints").GetComponentsInChildren<Transform>();

                // Arc parts use a fixed 8 by 8 grid instead of one sized from the child count.
                int roadCount = 8;
                int roadWayPointCount = 8;

                roadList[i].waypoints = new Transform[roadCount][];
                for (int j = 0; j < roadCount; j++)
                {
                    roadList[i].waypoints[j] = new Transform[roadWayPointCount];
                }

                for (int j = 0; j < partWaypoints.Length; j++)
                {
                    char letter = partWaypoints[j].name[0];
                    int column = letter - 'A';

                    string waypointNumberStr = partWaypoints[j].name.Substring(partWaypoints[j].name.Length - 1, 1);

                    int waypointNumber;
                    if (int.TryParse(waypointNumberStr, out waypointNumber))
                    {
                        // Digit 1 fills row 0, so a name like C3 puts the point in row 2, column
                        // 2.
                        roadList[i].waypoints[waypointNumber - 1][column] = partWaypoints[j];
                    }
                }
            }  
            else
            {
                Transform[] partWaypoints = roadList[i].roadTransform.FindChild("Waypoints").GetComponentsInChildren<Transform>();

                // Row count is the number of transforms found, including the Waypoints holder
                // itself, divided by waypointPerRoad with integer division; 31 transforms at 10
                // per row give 3 rows of 10 columns.
                int roadCount = partWaypoints.Length / waypointPerRoad;

                roadList[i].waypoints = new Transform[roadCount][];
                for (int j = 0; j < roadCount; j++)
                {
                    roadList[i].waypoints[j] = new Transform[waypointPerRoad];
                }

                if (roadList[i].isBosphorus == true)
                {
                    for (int j = 0; j < partWaypoints.Length; j++)
                    {
                        // Bosphorus names carry a section number before the column letter: if
                        // character 2 is a letter it is the column and character 1 is a one-digit
                        // section; otherwise character 2 is a digit, the letter is at index 3 and
                        // the section is 10 plus that digit.
                        char letter = partWaypoints[j].name[2];
                        int column = letter - 'A';

                        int section;

                        if (column < 0)
                        {
                            letter = partWaypoints[j].name[3];
                            column = letter - 'A';
                            section = 10;
                            section += partWaypoints[j].name[2] - '0';
                        }
                        else
                        {
                            section = partWaypoints[j].name[1] - '0';
                        }

                        // Only columns A to C, indices 0 to 2, are kept on the Bosphorus part. Other
                        // columns are ignored.
                        if (column >= 3)
                        {
                            continue;
                        }

                        string waypointNumberStr = partWaypoints[j].name.Substring(partWaypoints[j].name.Length - 1, 1);

                        int waypointNumber;
                        if (int.TryParse(waypointNumberStr, out waypointNumber))
                        {
                            // A final digit 0 stands for waypoint 10.
                            if (waypointNumber == 0)
                            {
                                waypointNumber = 10;
                            }

                            // Each section owns eight rows: section 2, column B and final digit 3
                            // go to row (2 - 1) * 8 + 3 - 1 = 10, column 1.
                            roadList[i].waypoints[(section - 1) * 8 + waypointNumber - 1][column] = partWaypoints[j];
                        }
                    }	 
                }
                else
                {
                    for (int j = 0; j < partWaypoints.Length; j++)
                    {
                        char letter = partWaypoints[j].name[0];
                        int column = letter - 'A';

                        string waypointNumberStr = partWaypoints[j].name.Substring(partWaypoints[j].name.Length - 1, 1);

                        int waypointNumber;
                        if (int.TryParse(waypointNumberStr, out waypointNumber))
                        {
                            if (waypointNumber == 0)
                            {
                                waypointNumber = 10;
                            }
                            // Without sections the final digit alone picks the row, so B4 lands in
                            // row 3, column 1, and a final 0 lands in row 9.
                            roadList[i].waypoints[waypointNumber - 1][column] = partWaypoints[j];
                        }
                    }
                }
            }
		}
	}
}
