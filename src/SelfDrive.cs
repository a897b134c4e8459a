/*
 * Drives an AI vehicle along one lane of waypoints taken from whichever of three road generators
 * is assigned, checked in the order roadGenerator, roadGeneratorScene1, then roadGeneratorScene3.
 * OnEnable resets its state; SetupWaypoints then snapshots the generator's shown parts and picks
 * lane row wayLine. FixedUpdate calls Move each physics step to steer toward the next waypoint and
 * set throttle and steer. When the last waypoint of a part is passed, UpdateRoad moves to the next
 * snapshot part and takes a new snapshot once the old one is used up. Collisions, triggers and
 * distance checks stop the vehicle, speed it up or send it to ResetPosition, which deactivates it
 * so that OnDisable clears its motion and temporary objects.
 */
using System.Collections;

using UnityEngine;

public class SelfDrive : MonoBehaviour 
{
    /// <summary>
    /// The look-ahead distance along z in Move: a waypoint closer than this is passed.
    /// </summary>
    private const float tolerance = 5f;

    public float steer;
    public float throttle;
    public float topSpeed;

    /// <summary>
    /// Captured once in Awake and restored by OnEnable, which then sets throttle to 0 and topSpeed
    /// to 10, so only the constraints keep their captured value after activation.
    /// </summary>
    private float originalThrottle;
    private float originalTopSpeed;
    private RigidbodyConstraints originalConstraints;

    public bool displayVelocity;
    private Vector3 halfVelocity;

    public bool reverse = false;
    public LayerMask dolmusLayer;

    public RoadGenerator roadGenerator;
    public RoadGeneratorScene1 roadGeneratorScene1;
    public RoadGeneratorScene3 roadGeneratorScene3;

    /// <summary>
    /// Snapshot of the generator's shown parts; each Road here has its own empty position object
    /// but shares the generator's waypoint transforms.
    /// </summary>
    private Road[] roads;
    /// <summary>
    /// The lane being followed: row wayLine of the current part's grid, walked by
    /// nextTargetWaypoint.
    /// </summary>
    private Transform[] waypoints;

    /// <summary>
    /// wayLine is the grid row to follow; currentRoad indexes roads for the part being driven.
    /// </summary>
    public int wayLine;
    public int currentRoad;

    /// <summary>
    /// Index into waypoints of the point being steered toward; it counts up when driving forward
    /// and down when reversed.
    /// </summary>
    private int nextTargetWaypoint;

    /// <summary>
    /// Spacing between waypoints along z; angleCoeff scales it so one full gap spans 180 degrees in
    /// Move.
    /// </summary>
    private float waypointLength;
    private float angleCoeff;

    /// <summary>
    /// Peak sideways nudge added to the heading between two waypoints.
    /// </summary>
    private float smoothingRatio = 0.05f;
    public bool showSmoothingRatio = false;

	public bool moving = true;

    public bool isMetrobus;
    /// <summary>
    /// Metrobus only: the z distance from the start position to the end of the second part from the
    /// current one, used to scale throttle down.
    /// </summary>
    private float totalRoad;
    private float startingPosition;

    public Transform shadow;
    public Transform shadowReverse;

    public bool isOtobus;

    /// <summary>
    /// Parent for the snapshot's position objects, created in each OnEnable and destroyed in
    /// OnDisable together with its children.
    /// </summary>
    private GameObject tempGameObjects;
    private GameObject roadTransformObject;

    public bool crashed;

    public Transform swear;
    public SwearSource swearSource;

    /// <summary>
    /// Used both as the distance ahead of the dolmus at which the vehicle is reset and as the
    /// length added to a zone end part's start z.
    /// </summary>
    private float roadLength = 120;
    public bool isEDSPolice;
    public bool isEDSEmpty; 
    public Transform dolmus;
    private bool isSwearing;
    
    public AudioSource horn;
    private bool isNearMissPlaying;

    /// <summary>
    /// Sideways offset for police cars, applied away from x 0: added on the positive side and
    /// subtracted on the negative side.
    /// </summary>
    private Vector3 edsWayDiff = new Vector3(3.5f, 0.0f, 0.0f);
    public bool isEDSPoliceTurning;

    /// <summary>
    /// Half-width in z of the window around edsEnterExitPositionZ in which isMetrobusEnterExit is
    /// true.
    /// </summary>
    private float edsMetrobusMargin = 30;
    private float edsEnterExitPositionZ;
    public bool isMetrobusEnterExit;

    void Awake()
    {
        originalThrottle = throttle;
        originalTopSpeed = topSpeed;
        originalConstraints = rigidbody.constraints;
    }

	void OnEnable()
	{
        throttle = originalThrottle;
        topSpeed = originalTopSpeed;
        rigidbody.constraints = originalConstraints;

        // A new parent each activation, because OnDisable destroys the previous one.
        tempGameObjects = new GameObject();
        isMetrobusEnterExit = false;

        isEDSPoliceTurning = false;
        isSwearing = false;
		moving = true;

        steer = 0;
		throttle = 0;
		topSpeed = 10;
        nextTargetWaypoint = 0;

        currentRoad = 0;
        reverse = false;
		roads = null;

		crashed = false;

        isEDSPolice = false;
        isEDSEmpty = false;

        isNearMissPlaying = false;

		transform.rotation = Quaternion.Euler (Vector3.zero);
		shadow.gameObject.SetActive(false);

        // With sound effects off the horn component is destroyed, which is why later uses check
        // horn against null.
        if (GameManager.IsSoundFxActive())
        {
            if (horn != null)
            {
                horn.transform.localPosition = Vector3.zero;

                horn.minDistance = 35;
                horn.maxDistance = 5000;

                horn.volume = 0.4f;
                horn.dopplerLevel = 0.3f;
            }
        }
        else
        {
            Destroy(horn);
        }

        if (shadowReverse != null)
        {
            shadowReverse.gameObject.SetActive(false);
        }
    }

    public void SetupShadow()
    {
        // A reversed vehicle needs shadowReverse set, while the forward path treats it as
        // optional.
        if (reverse)
        {
            shadow.gameObject.SetActive(false);
            shadowReverse.gameObject.SetActive(true);
        }
        else
        {
            shadow.gameObject.SetActive(true);
            
            if (shadowReverse != null)
            {
                shadowReverse.gameObject.SetActive(false);
            }
        }
    }

	public void SetupWaypoints()
	{
		if (roadGenerator)
		{
			// Each branch copies flags and position into new Road objects; the Bosphorus flag is
			// copied only from roadGeneratorScene3.
			roads = new Road[roadGenerator.displayingRoads.Length];

			for(int i = 0; i < roads.Length; i++)
			{
                Road road = roadGenerator.displayingRoads[i];
				roads[i] = new Road();

                roads[i].isArc = road.isArc;
                roads[i].isMetrobus = road.isMetrobus;

                // Only the position is copied into a separate object, so the snapshot keeps the
                // part's position even if the generator moves that part later.
                roadTransformObject = new GameObject();
                roadTransformObject.transform.parent = tempGameObjects.transform;

				roads[i].roadTransform = roadTransformObject.transform;
                roads[i].roadTransform.position = road.roadTransform.position;

                // Clone copies only the outer array: the rows and their Transforms stay shared, so
                // waypoint positions follow the generator's parts.
                roads[i].waypoints = (Transform[][])road.waypoints.Clone();
			}
		}
		else if (roadGeneratorScene1)
		{
			roads = new Road[roadGeneratorScene1.displayingRoads.Length];
			
			for(int i = 0; i < roads.Length; i++)
			{
				Road road = roadGeneratorScene1.displayingRoads[i];

				roads[i] = new Road();
				roads[i].isArc = road.isArc;
				roads[i].isMetrobus = road.isMetrobus;

                roadTransformObject = new GameObject();
                roadTransformObject.transform.parent = tempGameObjects.transform;

				roads[i].roadTransform = roadTransformObject.transform;
				roads[i].roadTransform.position = road.roadTransform.position;
				
				roads[i].waypoints = (Transform[][])road.waypoints.Clone();
			}
		}
        else
        {
            roads = new Road[roadGeneratorScene3.displayingRoads.Length];

            for (int i = 0; i < roads.Length; i++)
            {
                Road road = roadGeneratorScene3.displayingRoads[i];
                roads[i] = new Road();

                roads[i].isArc = road.isArc;
                roads[i].isBosphorus = road.isBosphorus;
                roads[i].isMetrobus = road.isMetrobus;

                roadTransformObject = new GameObject();
                roadTransformObject.transform.parent = tempGameObjects.transform;
                
                roads[i].roadTransform = roadTransformObject.transform;
                roads[i].roadTransform.position = road.roadTransform.position;

                roads[i].waypoints = (Transform[][])road.waypoints.Clone();
            }
        }

        // OnEnable sets currentRoad to 0, so this picks the lane on the first snapshot part.
        waypoints = roads[currentRoad].waypoints[wayLine];

        if (roadGenerator)
        {
            // A part length of 100 with 10 waypoints per row gives 10 units, so angleCoeff is 18
            // degrees per unit.
            waypointLength = roadGenerator.roadPartLength / roadGenerator.waypointPerRoad;
        }
        else if (roadGeneratorScene1)
        {
            waypointLength = roadGeneratorScene1.roadPartLength / roadGeneratorScene1.waypointPerRoad;
        }
        else
        {
            // With roadGeneratorScene3 the spacing comes from the part the vehicle starts on and
            // is not recomputed by UpdateRoad.
            if (roads[currentRoad].isBosphorus == true)
            {
                waypointLength = roadGeneratorScene3.wayPointLengthOnBosphorus;
            }
            else
            {
                waypointLength = roadGeneratorScene3.roadPartLength / roadGeneratorScene3.waypointPerRoad;
            }
        }

		angleCoeff = 180 / waypointLength;

        if (isMetrobus) 
		{
			startingPosition = transform.position.z;
            if (roadGenerator)
            {
                // With the current part at z 0, part length 100 and a start at z 20, totalRoad is
                // 0 + 200 - 20 = 180, so Move's throttle starts at 1 and falls to 0 at z 200.
                totalRoad = roads[currentRoad].roadTransform.position.z + 2 * roadGenerator.roadPartLength - startingPosition;
            }
            else
            {
                totalRoad = roads[currentRoad].roadTransform.position.z + 2 * roadGeneratorScene3.roadPartLength - startingPosition;
            }
        }

        if (!reverse)
        {
            transform.localRotation = Quaternion.identity;
        }
        else
        {
            // Reversed vehicles face negative z.
            transform.localRotation = Quaternion.Euler(180 * Vector3.up);
        }

		// Runs one step at once so heading and target are set before the next physics step.
		Move();
	}

	void FixedUpdate()
	{
        if (!GameManager.isGamePaused)
        {
            Move();
        }

        // Falling below y -5 or rising above 10 counts as a crash and removes the vehicle.
        if (transform.position.y < -5 || transform.position.y > 10)
        {
            crashed = true;
            ResetPosition();
        }
	}

    private void UpdateRoad()
	{
		if (!reverse) 
		{
            currentRoad++;
			
			// Once the last snapshot part is done, a fresh snapshot of the generator's current
			// window is taken and driving continues from its first part.
			if (currentRoad >= roads.Length)
			{
                if (roadGenerator)
				{
					roads = new Road[roadGenerator.displayingRoads.Length];

                    for (int i = 0; i < roads.Length; i++)
                    {
                        Road road = roadGenerator.displayingRoads[i];
                        roads[i] = new Road();

                        roads[i].isArc = road.isArc;
                        roads[i].isMetrobus = road.isMetrobus;

                        roads[i].isNoEDSCarZoneStart = road.isNoEDSCarZoneStart;
                        roads[i].isNoEDSCarZoneEnd = road.isNoEDSCarZoneEnd;

                        if (roadTransformObject)
                        {                            
                            DestroyImmediate(roadTransformObject);
                        }     

                        roadTransformObject = new GameObject();
                        roadTransformObject.transform.parent = tempGameObjects.transform;
                        
                        roads[i].roadTransform = roadTransformObject.transform;
                        roads[i].roadTransform.position = road.roadTransform.position;

                        roads[i].waypoints = (Transform[][])road.waypoints.Clone();

                        // edsEnterExitPositionZ ends up at the last zone part in the snapshot: its
                        // start z for a zone start, or its start z plus roadLength for a zone end.
                        if (road.isNoEDSCarZoneStart || road.isNoEDSCarZoneEnd)
                        {
                            edsEnterExitPositionZ = road.roadTransform.position.z;
                        }

                        if (road.isNoEDSCarZoneEnd)
                        {
                            edsEnterExitPositionZ += roadLength;
                        }
                    }
				}
				else if (roadGeneratorScene1)
				{
					roads = new Road[roadGeneratorScene1.displayingRoads.Length];
					
                    for (int i = 0; i < roads.Length; i++)
                    {
                        Road road = roadGeneratorScene1.displayingRoads[i];
                        roads[i] = new Road();

                        // Parts from roadGeneratorScene1 are stored as neither arc nor metrobus on
                        // this path.
                        roads[i].isArc = false;
                        roads[i].isMetrobus = false;

                        if (roadTransformObject)
                        {                            
                            DestroyImmediate(roadTransformObject);
                        }

                        roadTransformObject = new GameObject();
                        roadTransformObject.transform.parent = tempGameObjects.transform;
                        
                        roads[i].roadTransform = roadTransformObject.transform;
                        roads[i].roadTransform.position = road.roadTransform.position;

                        roads[i].waypoints = (Transform[][])road.waypoints.Clone();
                    }
                }	
				else
				{
					roads = new Road[roadGeneratorScene3.displayingRoads.Length];

                    for (int i = 0; i < roads.Length; i++)
                    {
                        Road road = roadGeneratorScene3.displayingRoads[i];
                        roads[i] = new Road();

                        roads[i].isArc = road.isArc;
                        roads[i].isMetrobus = road.isMetrobus;
                        roads[i].isNoEDSCarZoneStart = road.isNoEDSCarZoneStart;
                        roads[i].isNoEDSCarZoneEnd = road.isNoEDSCarZoneEnd;
                        roads[i].isBosphorus = road.isBosphorus;

                        if (roadTransformObject)
                        {
                            DestroyImmediate(roadTransformObject);
                        }

                        roadTransformObject = new GameObject();
                        roadTransformObject.transform.parent = tempGameObjects.transform;
                        
                        roads[i].roadTransform = roadTransformObject.transform;
                        roads[i].roadTransform.position = road.roadTransform.position;

                        roads[i].waypoints = (Transform[][])road.waypoints.Clone();

                        if (road.isNoEDSCarZoneStart || road.isNoEDSCarZoneEnd)
                        {
                            edsEnterExitPositionZ = road.roadTransform.position.z;
                        }

                        if (road.isNoEDSCarZoneEnd)
                        {
                            edsEnterExitPositionZ += roadLength;
                        }
                    }
                }

				currentRoad = 0;
			}
		}
		else
		{
			// Reversed vehicles walk the snapshot backwards and stay on part 0 once they reach it;
			// no new snapshot is taken.
			currentRoad--;

			if (currentRoad < 0)
			{
				currentRoad = 0;
			}
		}

		waypoints = roads[currentRoad].waypoints[wayLine];
        
		// Forward driving starts a part at its first waypoint, reversed driving at index
		// waypointPerRoad - 1 of the generator in use.
		if (!reverse)
        {
			nextTargetWaypoint = 0;
        }
        else if (roadGenerator)
		{
            nextTargetWaypoint = roadGenerator.waypointPerRoad - 1;
		}
		else if (roadGeneratorScene1)
		{
			nextTargetWaypoint = roadGeneratorScene1.waypointPerRoad - 1;
		}
		else
		{
			nextTargetWaypoint = roadGeneratorScene3.waypointPerRoad - 1;		
		}
	}

    void Update()
    {
        // The near-miss sound plays at most once per activation, when both the dolmus and this
        // vehicle are at negative x and this vehicle is less than 20 units (bus) or 10 units
        // (others) ahead in z, which includes any position behind.
        if (!isNearMissPlaying)
        {
            Vector3 dolmusPosition = dolmus.position;
            Vector3 vehiclePosition = transform.position;

            if (dolmusPosition.x < 0 && vehiclePosition.x < 0)
            {
                if (isOtobus)
                {
                    if (vehiclePosition.z - dolmusPosition.z < 20)
                    {
                        NearMissSoundController.Play(true, true);
                        isNearMissPlaying = true;
                    }
                }
                else
                {
                    if (vehiclePosition.z - dolmusPosition.z < 10)
                    {
                        NearMissSoundController.Play(false, true);
                        isNearMissPlaying = true;
                    }
                }
            }
        }

        // A vehicle more than roadLength ahead of the dolmus is removed.
        if ((transform.position.z - dolmus.position.z) > roadLength)
        {
            ResetPosition();
        }

        // isMetrobusEnterExit holds only while the current part is a zone start or end and the
        // vehicle is within edsMetrobusMargin of edsEnterExitPositionZ; with that z at 500, any z
        // strictly between 470 and 530 counts.
        if (roads[currentRoad].isNoEDSCarZoneStart || roads[currentRoad].isNoEDSCarZoneEnd)
        {
            if (Mathf.Abs(transform.position.z - edsEnterExitPositionZ) < edsMetrobusMargin)
            {
                isMetrobusEnterExit = true;
            }
            else
            {
                isMetrobusEnterExit = false;
            }
        }
        else
        {
            isMetrobusEnterExit = false;
        }
    }

	private void Move()
	{
		if (moving) 
		{
            Vector3 diff;

            // Police cars aim at a point shifted 3.5 units outward and report turning while they
            // are more than 0.1 units off it sideways.
            if (isEDSPolice)
            {
                if (transform.position.x > 0)
                {
                    diff = waypoints[nextTargetWaypoint].position + edsWayDiff - transform.position;
                }
                else
                {
                    diff = waypoints[nextTargetWaypoint].position - edsWayDiff - transform.position;
                }

                if (Mathf.Abs(diff.x) > 0.1f)
                {
                    isEDSPoliceTurning = true;
                }
                else
                {
                    isEDSPoliceTurning = false;
                }

            }
            else
            {
                diff = waypoints[nextTargetWaypoint].position - transform.position;
            }
            
			// y is cleared after normalizing, so forward is flat but may be shorter than one unit.
			Vector3 forward = diff.normalized;
            
			forward.y = 0;

			// Vector3.Angle returns 0 to 180 degrees, so only the lower bounds choose the heading
			// mode: under 15 the vehicle curves smoothly, under 30 it snaps to the target
			// direction, and otherwise it faces straight along z.
			float angle = Vector3.Angle (diff, transform.forward);
			float angleEpsilon = 15;
            
			if (angle < angleEpsilon || angle > 360 - angleEpsilon)
			{
				if (Mathf.Abs (diff.x) > 0.1) 
				{
					// As diff.z falls from waypointLength to 0 the angle runs from 0 to 180
					// degrees, so the nudge is zero at each waypoint and peaks halfway; with
					// spacing 10, diff.z 5 gives 90 degrees and a nudge of 0.05 toward the
					// target's side.
					float radian = angleCoeff * (waypointLength - diff.z) * Mathf.Deg2Rad;
					
					float turn = Mathf.Sin (radian) * smoothingRatio;
					
					forward.x += diff.x > 0 ? turn : -turn;
				}
				else 
				{
					forward.x = 0;
				}
        
                // A lerp factor of 10 times the frame time eases the heading over several steps.
                transform.forward = Vector3.Lerp(transform.forward, forward, Time.deltaTime * 10);
			}
			else if (angle < 2 * angleEpsilon || angle > 360 - 2 * angleEpsilon)
			{
				transform.forward = forward;
			}
            else if (reverse == true)
            {
                transform.forward = -Vector3.forward;
            }
			else
			{
				transform.forward = Vector3.forward;
			}

			if (!reverse) 
			{
				// The vehicle drives only while the target is more than tolerance ahead; throttle
				// and steer keep their last values while targets are being skipped.
				if (diff.z > tolerance)
				{
					throttle = 1f;

					if (isMetrobus) 
					{
						// Throttle falls linearly with distance covered, so halfway along
						// totalRoad it is 0.5.
						float distance = totalRoad - (transform.position.z - startingPosition);
						throttle = distance / totalRoad;
					}

                    steer = Mathf.Lerp(steer, forward.x, Time.deltaTime * 10);
				} 
				else 
				{
					// Skips every waypoint already within tolerance in one call; running out of
					// the row moves to the next part and leaves its first target for the next
					// step. The recomputed diff leaves out the police offset.
					while (diff.z < tolerance)
					{
						if (nextTargetWaypoint < waypoints.Length - 1)
						{
							nextTargetWaypoint++;

							diff = waypoints [nextTargetWaypoint].position - transform.position;
						}
						else
						{
							UpdateRoad();
							break;
						}
					}
				}
			}
			else
			{
                // When reversed, the target must be more than tolerance behind in z to drive;
                // otherwise one waypoint is stepped back per call, and from index 0 the previous
                // part is loaded.
                if (diff.z < 0 && Mathf.Abs(diff.z) > tolerance)
                {
                    throttle = 1f;
                    steer = Mathf.Lerp(steer, forward.x, Time.deltaTime * 10);
                }
				else if (nextTargetWaypoint > 0)
				{
					nextTargetWaypoint--;
				}
				else 
				{
					UpdateRoad();
				}
            }
		}
		else
		{
			// When stopped, throttle decays by 1 per second down to 0 and steering is centred.
			if (throttle > 0)
			{
				throttle -= 1f * Time.deltaTime;
			}
			else
			{
				throttle = 0;
			}

			steer = 0;
		}
	}

    void OnCollisionEnter(Collision collision)
    {
        // Builds a one-bit mask from the root object's layer; it equals dolmusLayer only when that
        // mask holds exactly that single layer.
        int bitLayerCompared = 1 << collision.transform.root.gameObject.layer;

        if (!crashed)
        {
            if (dolmusLayer == bitLayerCompared)
            {
                // Police cars stop only when empty, other vehicles always stop; a bus keeps its y
                // position frozen, while any other vehicle loses all constraints.
                if (!isEDSPolice || (isEDSPolice && isEDSEmpty))
                {
                    moving = false;
                    shadow.gameObject.SetActive(false);

                    if (shadowReverse != null)
                    {
                        shadowReverse.gameObject.SetActive(false);
                    }

					crashed = true;                    

                    if (isOtobus)
                    {	
                        rigidbody.constraints = RigidbodyConstraints.FreezePositionY;
                    }
                    else
                    {
                        rigidbody.constraints = RigidbodyConstraints.None;
                    }

                    // isSwearing limits the swear to once per activation.
                    if (!isSwearing && swear != null)
                    {
                        isSwearing = true;

                        swearSource.AddSwear(swear);
                    }
                }
            }
            else if (collision.gameObject.tag.Equals("Vehicle"))
            {
                // Hitting another vehicle stops this one and marks it crashed but leaves its
                // constraints unchanged.
                moving = false;
                shadow.gameObject.SetActive(false);

                if (shadowReverse != null)
                {
                    shadowReverse.gameObject.SetActive(false);
                }
                    
                crashed = true;

                if (!isSwearing && swear != null)
                {
                    isSwearing = true;

                    swearSource.AddSwear(swear);
                }
            }
        } 
   }

    void OnTriggerEnter(Collider coll)
	{
        int bitLayerCompared = 1 << coll.transform.root.gameObject.layer;

        // A trigger touch by the dolmus on a non-police vehicle counts as a near miss once per
        // activation, sharing the isSwearing guard with collisions.
        if (dolmusLayer == bitLayerCompared && !isEDSPolice && !isSwearing)
		{
            if (swear != null)
            {
                isSwearing = true;

                swearSource.AddSwear(swear);

                if (GameManager.IsSoundFxActive() && horn != null)
                {
                    horn.Play();
                }

                GameManager.nearMissed = true;
                GameManager.nearMissedIsOtobus = isOtobus;
            }
		}

        if (!crashed)
		{
            // A horn wave stops a reversed vehicle in place while leaving moving set, and speeds
            // up a forward one.
            if (coll.CompareTag("HornWave"))
            {
                if (reverse)
                {
                    topSpeed = 0;
                    throttle = 0;
                }
                else
                {
					StartCoroutine(_IncSpeed());
                }
            }
        }
    }

    IEnumerator _IncSpeed()
    {
        // Nine steps 0.05 seconds apart add i * 0.15 to throttle and i * 2 to topSpeed; since 1 to
        // 9 sums to 45, a full run adds 6.75 and 90.
        for (int i = 1; i < 10; i++)
        {
            if (moving && !crashed)
            {
                yield return new WaitForSeconds(0.05f);
                throttle += i * 0.15f;
                topSpeed += i * 2.0f;
            }
            else 
            {
                // If the vehicle stops or crashes meanwhile, it is reset, which deactivates it.
                ResetPosition();
                yield return 1;
            }
        }
    }

	void OnDisable()
	{
        // Runs on every deactivation, including through ResetPosition, so the object comes back at
        // the origin with no motion.
        rigidbody.velocity = Vector3.zero;
        transform.rotation = Quaternion.identity;
        transform.position = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;

        // Destroying the parent also destroys the snapshot's position objects placed under it.
        DestroyImmediate(tempGameObjects);
        DestroyImmediate(roadTransformObject);
    }

    public void ResetPosition()
    {
        StopCoroutine("_IncSpeed");

        moving = false;
        throttle = 0f;
        topSpeed = 0f;

        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.Euler(Vector3.zero);

        // Deactivating runs OnDisable; the next activation runs OnEnable, which clears roads, so
        // SetupWaypoints has to run again before Update or Move can use them.
        gameObject.SetActive(false);
    }
}
