/*
 * Drives the player's car along the z axis from touch, gyroscope or editor-key input, keeping its
 * rigidbody speed between minSpeed and topSpeed. Update reads input into the shared steer,
 * throttle and isBraking fields, then runs the visual steps: blinking, body tilt, front-wheel turn
 * and skid marks. FixedUpdate turns those fields into rigidbody velocity, or into a slowing crash
 * sequence once crashed is set. Trigger and collision callbacks keep the road-border, EDS,
 * pending-nos and crash state. ResetCar clears a crash and starts the blink period that Update
 * times from resetTime.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimpleCarController : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened controller.
	/// </summary>
	public static SimpleCarController instance;

	/// <summary>
	/// In the editor it is half the Horizontal axis. In gyroscope mode it is the tilt clamped to
	/// carSteerLimitMin..carSteerLimitMax. In button mode it is lerped toward a limit or back to
	/// zero.
	/// </summary>
	float steer;

	/// <summary>
	/// Grows each input frame by acceleration up to maxThrottle, or by jetPackAcceleration up to
	/// nosThrottle while nos is active. Braking drops it by brakeAcc. ApplyThrottleForce scales it
	/// by throttleCoeff.
	/// </summary>
	public float throttle;
	public float throttleCoeff;
	/// <summary>
	/// Cached forward speed. ApplySteerForce copies rigidbody z velocity into it, and Start and
	/// ResetCar set it; BodyEffects and ResizeCollider read this copy, not the rigidbody.
	/// </summary>
	public float velocity;

	/// <summary>
	/// Per-frame difference of velocity. It is zero on frames where no physics step changed
	/// velocity.
	/// </summary>
	float velocityChange;

	float previousVelocity;
	public float topSpeed;
	public float minSpeed;
	public Transform centerOfMass;
	/// <summary>
	/// The x component sets the pitch amplitude and the z component sets the roll amplitude in
	/// BodyEffects; the y component passes unchanged into the target rotation.
	/// </summary>
	public Vector3 bodyRotationLimits;
	public float radius;

	/// <summary>
	/// The throttle magnitude must exceed staticDrag before any throttle force applies. dynamicDrag
	/// scales every speed-proportional opposing force.
	/// </summary>
	public float staticDrag;
	public float dynamicDrag;
	
	/// <summary>
	/// Steer dead zone: below this magnitude ApplySteerForce returns zero lateral speed.
	/// </summary>
	public float angularStaticDrag;
	public float angularDynamicDrag;

	public Transform body;
	public Transform frontLeftWheel;
	public Transform frontRightWheel;
	public Transform rearLeftWheel;
	public Transform rearRightWheel;
	/// <summary>
	/// The wheel limits bound totalWheelRotation in degrees. The car limits bound steer and are
	/// rescaled by sensitivity in Awake.
	/// </summary>
	public float wheelSteerLimitMin;
	public float wheelSteerLimitMax;
	public float carSteerLimitMin;
	public float carSteerLimitMax;

	/// <summary>
	/// Degrees the front wheels are currently turned; SteerWheel uses it to turn them back to
	/// centre when steer is zero.
	/// </summary>
	float totalWheelRotation;

	Touch leftFinger;
	Touch rightFinger;

	public GUIText speedmeter;

	public CheckpointController checkPoint;
	public JetpackController jetpackController;

	/// <summary>
	/// Count of pending near passes. A Vehicle trigger entry raises it at most once per
	/// nosBlockingTime seconds, and each later trigger exit spends one on AddNos. A vehicle
	/// collision or ResetCar clears it.
	/// </summary>
	int nosSemaphore;
	public float nosBlockingTime;
	float lastNosMovement;

	public BoxCollider leftCollider;
	public BoxCollider rightCollider;

	/// <summary>
	/// Left collider size captured in Start; ResizeCollider widens both side colliders from this
	/// base on each physics step.
	/// </summary>
	Vector3 baseColliderSize;
	public bool crashed;
	public GameObject crashingParticle;
	/// <summary>
	/// Time the crash was flagged. CrashingMove waits 0.1 s from it before braking and popUpTime
	/// before showing the popup.
	/// </summary>
	float crashingTime;


	/// <summary>
	/// Set in Start to 50% and 80% of topSpeed; BodyEffects uses them for gear windows and the gear
	/// index.
	/// </summary>
	float firstGearSpeed;
	float secondGearSpeed;

	public EDSController edsController;

	public GameObject popUp;

	bool popUpActivated;

	/// <summary>
	/// True while inside a Road trigger. collPos is that trigger's face nearer x = 0, set on entry.
	/// </summary>
	bool isRoadBorder;
	Vector3 collPos;
	bool isBraking;

	//for particle effects
	public ExplosionHandler explode;
	public float resetTime;
	/// <summary>
	/// Seconds after resetTime, or after returning from the pause menu, during which touches are
	/// ignored or nos is forced off.
	/// </summary>
	public float startingTouchDelay = 1f;
	public bool isBlinking;
	float blinkTime = 2f;

	public BoxCollider mainCollider;
	Transform shadow;
	GameObject jetPackHolder;
	public GameObject brakeLight;
	/// <summary>
	/// Start replaces it with minSpeed + 1, so the car starts just above the floor that MoveByForce
	/// enforces.
	/// </summary>
	float startingSpeed = 20f;
	public SkidmarkCS skidmarks;
	public GUIText totalDistance;
	float startingPositionZ;

	/// <summary>
	/// Example: z velocity 20 with a coefficient of 2.5 shows "50 KM/S".
	/// </summary>
	public float speedDisplayCoeff = 2.5f;

	/// <summary>
	/// Absolute difference in z speed at the moment of the crash, or the car's own z speed when
	/// hitting a non-vehicle.
	/// </summary>
	public float crashingMagnitude;

	public Transform frictionParticle;

	public Material[] brakeMaterials;
	public Material[] nosMaterials;

	public GameObject brakeMarker;
	public GameObject nosMarker;

	/// <summary>
	/// False when no missile is selected (-1). This blocks the nos pedal and nos marker changes.
	/// </summary>
	bool canUseJetpack = true;

	public PassangerController passengerController;

	public Camera guiCamera;

	public GameObject pauseMenu;

	ExhaustBooster exhaustBooster;

	/// <summary>
	/// -1 means there is no previous mark. Each AddSkidMark result is passed back on the next call,
	/// so consecutive marks from the same wheel chain together.
	/// </summary>
	int frontLeftSkid = -1, frontRightSkid = -1;

	/// <summary>
	/// With the field defaults, about ten no-touch frames take throttle from 0 to maxThrottle
	/// (0.005 steps to 0.05), and about ten nos frames reach nosThrottle (0.02 steps to 0.2). Start
	/// overwrites both caps from GameManager.
	/// </summary>
	public float nosThrottle = 0.2f;

	public float maxThrottle = 0.05f;

	float jetPackAcceleration = 0.02f;

	float acceleration = 0.005f;

	/// <summary>
	/// One braking frame at throttle 0.05 gives -0.45. The next no-touch frame adds 0.005 and then
	/// clamps to 0, so a release returns throttle to zero rather than leaving it negative.
	/// </summary>
	float brakeAcc = 0.5f;

	/// <summary>
	/// 0, 1 or 2, updated by BodyEffects only on frames without braking.
	/// </summary>
	public int gear;

	float popUpTime = 2f;

	/// <summary>
	/// When either flag is set, CrashingMove skips the crash particle and sounds.
	/// </summary>
	public bool isTimeOut = false;

	public bool isOutOfMoney;

	public bool resetAfterBlinking;

	public FrictionSoundController frictionSound;

	public SkidSoundController skidmarkSound;

	public DolmuscuSoundResources dolmuscuSoundResources;

	public bool use2DHorn = false;

	/// <summary>
	/// Latches the crash particle and sounds to once per crash; Start and ResetCar clear it.
	/// </summary>
	bool isParticlePlayed = false;

	/// <summary>
	/// Widens or narrows the steer limits by the control mode's sensitivity: limit × (0.5 + 0.1 ×
	/// sensitivity). Example: a limit of 1 with sensitivity 5 becomes 1.0, and with sensitivity 0
	/// it becomes 0.5.
	/// </summary>
	void Awake () {
		instance = this;
		 
		if (GameManager.getSelectedMissile() == -1) {
			canUseJetpack = false;
		} else {
			canUseJetpack = true;
		}
		
		
		if (GameManager.GetControlMode() == GameManager.ControlMode.cGyroscope) {
			carSteerLimitMax = carSteerLimitMax * 0.5f + carSteerLimitMax * 0.1f * GameManager.GetGyroscopeSensitivity();
			carSteerLimitMin = carSteerLimitMin * 0.5f + carSteerLimitMin * 0.1f * GameManager.GetGyroscopeSensitivity();
		} else {
			carSteerLimitMax = carSteerLimitMax * 0.5f + carSteerLimitMax * 0.1f * GameManager.GetTouchSensitivity();
			carSteerLimitMin = carSteerLimitMin * 0.5f + carSteerLimitMin * 0.1f *  GameManager.GetTouchSensitivity();
		}
	}

	/// <summary>
	/// Resets per-run state and reads the speed and throttle caps from GameManager, then starts the
	/// body moving forward at minSpeed + 1.
	/// </summary>
	void Start () {

		// The pause path sets timeScale to 0; this restores normal time for a new run.
		Time.timeScale = 1;

		jetpackOnPause = false;
		isParticlePlayed = false;

		resetAfterBlinking = false;

		isTimeOut = false;
		isOutOfMoney = false;

		isBlinking = false;

		throttle = 0f;
		steer = 0f;

		crashingMagnitude = 0;

		rigidbody.centerOfMass = centerOfMass.localPosition;

		topSpeed = GameManager.topSpeed;
		minSpeed = GameManager.minSpeed;

		nosThrottle = GameManager.nosThrottle;
		maxThrottle = GameManager.maxThrottle;

		startingSpeed = minSpeed + 1;
		velocity = startingSpeed;
		previousVelocity = velocity;

		rigidbody.velocity = velocity * Vector3.forward;

		lastNosMovement = Time.time;

		baseColliderSize = leftCollider.size;

		firstGearSpeed = topSpeed * 0.5f;
		secondGearSpeed = topSpeed * 0.8f;

		// Disables collisions between layers 0 and 8 for the whole physics scene, not just this
		// car.
		Physics.IgnoreLayerCollision(0,8);

		// GetComponentsInChildren lists the object's own transform first, so index 1 is the first
		// child. shadow and jetPackHolder rely on that child order.
		shadow = centerOfMass.GetComponentsInChildren<Transform>()[1];
		jetPackHolder = jetpackController.GetComponentsInChildren<Transform>()[1].gameObject;

		startingPositionZ = transform.position.z;

		// includeInactive is true so the booster is found while disabled; BodyEffects switches it
		// on.
		exhaustBooster = transform.GetComponentsInChildren<ExhaustBooster>(true)[0];

		// Raises nos throttle 10% per missile index. Example: base 0.2 with index 2 gives 0.24.
		nosThrottle = GameManager.nosThrottle + GameManager.nosThrottle * 0.1f * GameManager.getSelectedMissile();

		edsPositionX = 0;
	}

	/// <summary>
	/// Remembers that nos was on when pause was pressed, so the first unpaused Update turns it back
	/// on.
	/// </summary>
	bool jetpackOnPause;

	/// <summary>
	/// Does nothing while paused. Otherwise it reads input, handles blinking and the post-pause
	/// window, clamps height, updates lights, distance and visuals, and plays near-miss audio.
	/// </summary>
	void Update () {

		if (!GameManager.isGamePaused) {

			if (jetpackOnPause) {
				jetpackOnPause = false;
				jetpackController.setActiveNos(true);
			}

			// Touch input waits startingTouchDelay after a reset, while GetInput's keys and tilt
			// apply at once.
			if (!crashed && Time.time - resetTime > startingTouchDelay) {
				GetTouch();
			}

			if (!crashed) {
				GetInput();
			}
		

			// While blinking, visuals toggle and nos is held off. After blinkTime they are all
			// shown again.
			if (isBlinking) {
				if (Time.time - resetTime > blinkTime) {
					isBlinking = false;
					body.gameObject.SetActive(true);
					frontLeftWheel.gameObject.SetActive(true);
					frontRightWheel.gameObject.SetActive(true);
					rearLeftWheel.gameObject.SetActive(true);
					rearRightWheel.gameObject.SetActive(true);
					shadow.gameObject.SetActive(true);
					jetPackHolder.SetActive(true);
				} else {
					Blink();
					if (jetpackController.IsNosActive()) {
						jetpackController.setActiveNos(false);
					}
				}
			}

			// The pause path muted audio with volume 0; volume is restored and nos is held off for
			// startingTouchDelay after resuming.
			if (Time.time - GameManager.returnFromPauseMenuTime < startingTouchDelay) {
				AudioListener.volume = 1;
				if (jetpackController.IsNosActive()) {
					jetpackController.setActiveNos(false);
				}
			}

			FlyingControl();

			BrakeLights();

			// Whole units travelled in z since Start, floored.
			GameManager.SetTotalDistance(Mathf.FloorToInt(transform.position.z - startingPositionZ));
			totalDistance.text = GameManager.getTotalDistance().ToString() + " M";

			BodyEffects();
			RotateWheels();
			SteerWheel();

		
			// The flag is consumed here once per near miss, and only while not crashed. The side
			// passed to the sound is left when the car's x is negative.
			if (GameManager.nearMissed && !crashed) {
				GameManager.nearMissed = false;
				if (GameManager.IsSoundFxActive()) {
					if (use2DHorn) {
						HornSoundController.Play(GameManager.nearMissedIsOtobus);
					}

					bool left = transform.position.x < 0;
					NearMissSoundController.Play(GameManager.nearMissedIsOtobus, left);
				}
				if (GameManager.IsVocalsActive()) {
					dolmuscuSoundResources.Play(false,false);
				}
			}
		}
	}

	public bool isUsingNos() {
		return jetpackController.IsNosActive();
	}


	void BrakeLights(){
		if(isBraking){
			brakeLight.SetActive(true);
		}else{
			brakeLight.SetActive(false);
		}
	}

	/// <summary>
	/// Floor((t - resetTime) × 7) alternates parity every 1/7 s. At 0.10 s it is 0 and the car is
	/// shown; at 0.20 s it is 1 and the car is hidden. That gives about 14 toggles over blinkTime.
	/// </summary>
	void Blink(){

		if(Mathf.FloorToInt((Time.time - resetTime) * 7) % 2 == 0){
			body.gameObject.SetActive(true);
			frontLeftWheel.gameObject.SetActive(true);
			frontRightWheel.gameObject.SetActive(true);
			rearLeftWheel.gameObject.SetActive(true);
			rearRightWheel.gameObject.SetActive(true);
			shadow.gameObject.SetActive(true);
			jetPackHolder.SetActive(true);
		}else{
			body.gameObject.SetActive(false);
			frontLeftWheel.gameObject.SetActive(false);
			frontRightWheel.gameObject.SetActive(false);
			rearLeftWheel.gameObject.SetActive(false);
			rearRightWheel.gameObject.SetActive(false);
			shadow.gameObject.SetActive(false);
			jetPackHolder.SetActive(false);
		}
	}

	/// <summary>
	/// The speedometer rounds up the scaled z velocity. Each physics step either drives the car or
	/// runs the crash sequence, which also keeps edsController disabled.
	/// </summary>
	void FixedUpdate () {

		float speed = ((rigidbody.velocity.z * speedDisplayCoeff));

		speedmeter.text = Mathf.CeilToInt(speed).ToString() + " KM/S";

		if (!crashed) {
			Move();
			ResizeCollider();
		} else {
			CrashingMove();
			edsController.enabled = false;
		}
	}

	/// <summary>
	/// Apart from the once-only effects, this keeps nos off, bleeds velocity and raises the popup.
	/// Inside FixedUpdate, Time.deltaTime equals the fixed step, so at 0.02 s about 2% of the
	/// remaining velocity is lost per step after the first 0.1 s.
	/// </summary>
	void CrashingMove() {

		if (isTimeOut) {
			
		} else if (isOutOfMoney) {

		} else {
			if (!crashingParticle.particleSystem.isPlaying && !isParticlePlayed) {

				isParticlePlayed = true;
				crashingParticle.particleSystem.Play();
				CrashSoundController.Play();
				// The second argument tells the vocal clip whether the passenger has any coins.
				dolmuscuSoundResources.Play(true,passengerController.NumOfCoins() > 0);
			}
		}


		if (jetpackController.IsNosActive()) {
			jetpackController.setActiveNos(false);
		}

		if (Time.time - crashingTime > 0.1f) {
			rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, Vector3.zero, Time.deltaTime);
		}

		if (Time.time - crashingTime > popUpTime && !popUpActivated) {
			popUp.SetActive(true);
			popUpActivated = true;
		}

		// Freezes the checkpoint countdown while the crash plays out.
		if (checkPoint.enabled) {
			checkPoint.isCountdownStopped = true;
		}
	}
	/// <summary>
	/// Pulls the car back down when its local y exceeds 0.85, writing a world y of 0.7.
	/// </summary>
	void FlyingControl() {
		if (transform.localPosition.y > 0.85f) {
			Debug.Log("Flying");
			Vector3 tmpPosition = transform.position;
			tmpPosition.y = 0.7f;
			transform.position = tmpPosition;
		}
	}

	/// <summary>
	/// In the editor, N turns nos on and holding Down brakes. On a device this only reads tilt in
	/// gyroscope mode, with a 0.01 dead zone; button-mode steering comes from GetTouchButtonMode.
	/// </summary>
	void GetInput() {
		if (Application.isEditor) {
			steer = Input.GetAxis("Horizontal");
			steer/=2f;

			if(Input.GetKeyUp(KeyCode.N)){
				jetpackController.setActiveNos(true);
			}

			if(Input.GetKey(KeyCode.DownArrow)){
				isBraking = true;

				if(throttle > 0){
					throttle -= brakeAcc;
				}

				if (jetpackController.IsNosActive()) {
					jetpackController.setActiveNos(false);
				}
			}

			if(Input.GetKeyUp(KeyCode.DownArrow)){
				isBraking = false;
			}
		}
		else {
			if (GameManager.GetControlMode() == GameManager.ControlMode.cGyroscope) {
				steer = Input.acceleration.x;
				if (Mathf.Abs(steer) < 0.01f) {
					steer = 0;
				}

				steer = Mathf.Clamp(steer, carSteerLimitMin, carSteerLimitMax);
			}
		}
	}

	/// <summary>
	/// Returns a z-velocity change that MoveByForce adds. The local velocity shadows the field and
	/// leaves it untouched.
	/// </summary>
	float ApplyThrottleForce() {

		float force = 0;
		Vector3 velocity = rigidbody.velocity;

		// In the inner test, && binds tighter than ||, so force applies when accelerating below
		// topSpeed, reversing above minSpeed, or whenever nos is on. Example: throttle 0.05,
		// throttleCoeff 10, z 20, x 0, dynamicDrag 0.01 and equal top speeds give 0.5 - 0.2 = 0.3.
		if (Mathf.Abs(throttle) > staticDrag) {

			//ivme varsa ve velocity - throttle yonlerinde topspeed veya minspeed gecilmiyorsa kuvvet uygula
			if (throttle > 0 && velocity.z < topSpeed || throttle < 0 && velocity.z > minSpeed || jetpackController.IsNosActive()) {
				force += throttle * throttleCoeff;
				// The drag scales with GameManager.topSpeed / topSpeed, which is 1 until ResetCar
				// moves topSpeed toward GameManager.topSpeed.
				force -= (Mathf.Abs(velocity.z) + Mathf.Abs(velocity.x)) * dynamicDrag * (GameManager.topSpeed/topSpeed);
			}
		} else if (velocity.z > minSpeed){
			force -= velocity.z * dynamicDrag;
		}

		// Without nos, speed above topSpeed gets an extra opposing force on top of any already
		// applied.
		if (!jetpackController.IsNosActive()) {
			if (velocity.z > topSpeed) {
				force -= velocity.z * dynamicDrag;
			}
		}

		// Above twice topSpeed, even nos cannot add speed, though drag still applies.
		if (velocity.z > topSpeed * 2 && force > 0) {
			force = 0;
		}

		return force;
	}

	/// <summary>
	/// Returns lateral speed, not an increment. MoveByForce writes it straight into x.
	/// </summary>
	float ApplySteerForce() {
		velocity = rigidbody.velocity.z;//velocity bu metottan sonra otomobil ile aynı deger olacak

		float force = 0;
		float magicConstant = 100;

		if (Mathf.Abs(steer) > angularStaticDrag) {
			// Example: steer 0.3, z 50, topSpeed 100 gives 0.3 × 0.5 × 100 = 15 units per second
			// sideways. Faster forward motion steers harder.
			force = steer  * (velocity / topSpeed) * magicConstant;
		}

		return force;
	}

	void Move() {

		MoveByForce();
	}

	/// <summary>
	/// Throttle is added to z before steering reads the speed, so the cached velocity and the
	/// steering force use this step's forward speed.
	/// </summary>
	void MoveByForce() {

		float throttleForce = ApplyThrottleForce();
		rigidbody.velocity += throttleForce * Vector3.forward;

		if (!isRoadBorder) {
			float steerForce = ApplySteerForce();

			Vector3 velocity = rigidbody.velocity;
			velocity.x = steerForce;

			if (velocity.z < minSpeed) {
				velocity.z = minSpeed;
			}

			// Without nos, a z speed within 1 above topSpeed snaps to topSpeed; larger overshoots
			// are left to the drag. Example: with top 100, 100.4 becomes 100 and 101.5 stays.
			if (!isUsingNos() && velocity.z > topSpeed && velocity.z < topSpeed + 1) {
				velocity.z = topSpeed;
			}

			rigidbody.velocity = velocity;
		} else {
			// At a road border, steering toward the border's edge (same sign as steer) zeroes
			// sideways speed, while steering away uses the normal steering force.
			if (Mathf.Sign(collPos.x - transform.position.x) == Mathf.Sign(steer)) {
				Vector3 velocity = rigidbody.velocity;
				velocity.x = 0;

				if (velocity.z < minSpeed) {
					velocity.z = minSpeed;
				}

				if (!isUsingNos() && velocity.z > topSpeed && velocity.z < topSpeed + 1) {
					velocity.z = topSpeed;
				}

				rigidbody.velocity = velocity;
			} else {
				float steerForce = ApplySteerForce();
				
				Vector3 velocity = rigidbody.velocity;
				velocity.x = steerForce;
				
				if (velocity.z < minSpeed) {
					velocity.z = minSpeed;
				}

				if (!isUsingNos() && velocity.z > topSpeed && velocity.z < topSpeed + 1) {
					velocity.z = topSpeed;
				}
				
				rigidbody.velocity = velocity;
			}
		}
	}

	void ResizeCollider() {

		Vector3 size = baseColliderSize;
		// Each multiple of minSpeed above minSpeed adds 8% of the base width. Example: minSpeed 20
		// and velocity 40 gives (2 - 1) × 0.08 = 8% wider.
		size.x = size.x + ((velocity/minSpeed) - 1) * 0.08f * baseColliderSize.x;

		leftCollider.size = size;
		rightCollider.size = size;
	}

	/// <summary>
	/// Builds a target body rotation from steer, braking and gear windows, then eases only the x
	/// and z quaternion components toward it.
	/// </summary>
	void BodyEffects() {
		velocityChange = velocity - previousVelocity;
		previousVelocity = velocity;

		// Roll follows the sine curve of steer across its limits. Pitch gets 60% of the roll
		// amplitude times its magnitude.
		float sinusCoeff = sinusInterpolationCoeff01(steer, carSteerLimitMin, carSteerLimitMax);
		Vector3 euler = bodyRotationLimits;
		euler.z = -bodyRotationLimits.z * sinusCoeff;
		euler.x = bodyRotationLimits.z * Mathf.Abs(sinusCoeff) * 0.6f;

		// When braking, pitch follows the sine curve of this frame's speed change over -1..1.
		if (isBraking) {
			float sinSpeed = sinusInterpolationCoeff01(velocityChange, -1f, 1f);
			euler.x += -bodyRotationLimits.x * sinSpeed;
		} else {

			// gearWindow is the width of the gear-shift window, 10% of topSpeed. With topSpeed 100, the
			// first window is 50..60 and the second 80..90.
			float gearWindow = topSpeed * 0.1f;

			// Inside a gear window the booster is enabled and pitch ramps linearly across the
			// window. The second window ramps at half strength.
			if (velocity > firstGearSpeed && velocity < firstGearSpeed + gearWindow) {
				
				if(!exhaustBooster.gameObject.activeSelf){
					exhaustBooster.gameObject.SetActive(true);
				}
				
				float coeff = (velocity - firstGearSpeed) / gearWindow;
				
				euler.x += -bodyRotationLimits.x * coeff;
				
			} else if (velocity > secondGearSpeed && velocity < secondGearSpeed + gearWindow) {
				
				if(!exhaustBooster.gameObject.activeSelf){
					exhaustBooster.gameObject.SetActive(true);
				}
				
				float coeff = (velocity - secondGearSpeed) / gearWindow;
				euler.x += -bodyRotationLimits.x * coeff * 0.5f;
			}

			//gear uretmek icin lazim
			if (velocity < firstGearSpeed + gearWindow) {

				gear = 0;

			} else if (velocity < secondGearSpeed + gearWindow) {

				gear = 1;
				
			} else {

				gear = 2;
			}
		}

		// The x component eases at rate 10 and z at rate 3 per second, so pitch settles faster
		// than roll.
		Quaternion cachedRot = body.localRotation;
		Quaternion qEuler = Quaternion.Euler(euler);
		cachedRot.x = Mathf.Lerp(cachedRot.x, qEuler.x, Time.deltaTime *  10);
		cachedRot.z = Mathf.Lerp(cachedRot.z, qEuler.z, Time.deltaTime *  3);

		body.localRotation = cachedRot;
	}

	/// <summary>
	/// Centres current on the midpoint of min..max, divides by the full range and clamps to ±1,
	/// then returns sin(π·kk) in -1..1.
	/// </summary>
	float sinusInterpolationCoeff01(float current, float min, float max) {
		float range = max - min;

		float middlePoint = (max + min) / 2;

		// Example for -1..1: current 0.5 gives kk 0.25 and about 0.707; current 1 gives kk 0.5 and
		// 1. Values beyond a limit fall back toward 0.
		float kk = (current - middlePoint) / range;
		kk = Mathf.Clamp(kk, -1, 1);
		
		return Mathf.Sin(Mathf.PI * kk);
	}

	void RotateWheels() {
		float circumference = rigidbody.velocity.magnitude;
		float angle = circumference / radius * Mathf.Deg2Rad;
	}

	/// <summary>
	/// Turns the front wheels by steer × 0.1 degrees per frame, within the wheel limits. With no
	/// steer, they return 0.02 degrees per frame toward zero.
	/// </summary>
	void SteerWheel() {
		float newValue = steer * 0.1f;
		if (Mathf.Approximately(steer, 0f) && !Mathf.Approximately(totalWheelRotation, 0f)) {
			newValue = (totalWheelRotation > 0f) ? -0.02f : 0.02f;
		}

		if ((newValue > 0 && totalWheelRotation < wheelSteerLimitMax) || (newValue < 0 && totalWheelRotation > wheelSteerLimitMin)) {
			frontLeftWheel.Rotate(body.up, newValue);
			frontRightWheel.Rotate(body.up, newValue);

			totalWheelRotation += newValue;
		}

		// Skid marks and sound run above minSpeed while braking or at full steer. Full left lock
		// counts only when carSteerLimitMin is the negative of carSteerLimitMax.
		if (transform.rigidbody.velocity.z > minSpeed && (isBraking || Mathf.Approximately(Mathf.Abs(steer), carSteerLimitMax))) {
			frontLeftSkid = skidmarks.AddSkidMark(frontLeftWheel.position, Vector3.up, 0.5f, frontLeftSkid);
			frontRightSkid = skidmarks.AddSkidMark(frontRightWheel.position, Vector3.up, 0.5f, frontRightSkid);

			if (GameManager.IsSoundFxActive()) {
				skidmarkSound.Play();
			}

		} else {
			if (GameManager.IsSoundFxActive()) {
				skidmarkSound.Stop();
			}
		}
	}


	/// <summary>
	/// Vehicle triggers count pending nos passes, EDS triggers notify edsController and store the
	/// zone's x, and Road triggers mark the border.
	/// </summary>
	void OnTriggerEnter(Collider coll){
		if(coll.gameObject.tag.Equals("Vehicle")){
			if (Time.time - lastNosMovement > nosBlockingTime){
				nosSemaphore++;
				lastNosMovement = Time.time;
			}
		} else if(coll.gameObject.tag.Equals("EDS")){
			if(!crashed){
				edsController.EnterEds();
				edsPositionX = coll.transform.position.x;
			}
		}else if(coll.gameObject.tag.Equals("Road")){
			
			isRoadBorder=true;

			// Moves collPos from the road collider's centre to the face nearer x = 0. Example:
			// centre x 8 and width 2 give 7.
			collPos = coll.bounds.center;
			if(collPos.x>0){
				collPos.x-=coll.bounds.size.x*0.5f;
			}else{
				collPos.x+=coll.bounds.size.x*0.5f;
			}
		}
	}

	public float edsPositionX;

	/// <summary>
	/// While inside a border, the friction effect follows the closest point on the border collider
	/// to the car; it plays only when not crashed.
	/// </summary>
	void OnTriggerStay(Collider coll){
		if(coll.gameObject.tag.Equals("EDS")){
			if(!crashed){
				
				edsController.StayEds();
				edsPositionX = coll.transform.position.x;
			}
		}else if(coll.gameObject.tag.Equals("Road")){
			isRoadBorder=true;

			frictionParticle.position = coll.ClosestPointOnBounds(transform.position);
			if(!crashed){
				frictionParticle.particleSystem.Play();
				frictionSound.Play();
			}else{
				frictionParticle.particleSystem.Stop();
				frictionSound.Stop();
			}
		}
	}

	/// <summary>
	/// Leaving EDS ends the zone and leaving Road ends the border. Leaving any other trigger spends
	/// one pending pass on AddNos.
	/// </summary>
	void OnTriggerExit(Collider coll){
		if(coll.gameObject.tag.Equals("EDS")){
			edsController.ExitEds();
			
		}else if(coll.gameObject.tag.Equals("Road")){
			isRoadBorder=false;

			frictionParticle.particleSystem.Stop();
			frictionSound.Stop();

		}else if(nosSemaphore>0){
			jetpackController.AddNos();
			nosSemaphore--;
		}
	}

	/// <summary>
	/// Places the friction effect at the first contact with a touching vehicle.
	/// </summary>
	void OnCollisionStay(Collision coll){
		if(coll.gameObject.tag.Equals("Vehicle")){

			if(coll.contacts.Length>0){
				frictionParticle.position = coll.contacts[0].point;
			}
			if(!crashed){
				frictionParticle.particleSystem.Play();
				frictionSound.Play();
			}else{
				frictionParticle.particleSystem.Stop();
				frictionSound.Stop();
			}
		}
	}

	/// <summary>
	/// A vehicle hit without nos always crashes. With nos, a vehicle hit crashes only if the other
	/// vehicle lies within 25° of forward (15° for an otobus). Any other tag except Kuka crashes
	/// when a contact point is within 25° of forward.
	/// </summary>
	void OnCollisionEnter(Collision coll){

		if (!crashed) {
		
			float angle = 25;
			if(coll.gameObject.tag.Equals("Vehicle")){
				// Any vehicle contact discards pending passes, so a pass that ends in a hit earns
				// no nos.
				if(nosSemaphore > 0){
					nosSemaphore = 0;
				}

				lastNosMovement = Time.time;

				if (!isUsingNos()) {

					crashed = true;
					crashingTime = Time.time;

					// Frees the other vehicle's rigidbody constraints so it can react to the hit.
					coll.rigidbody.constraints = RigidbodyConstraints.None;

					crashingMagnitude = Mathf.Abs(rigidbody.velocity.z - coll.rigidbody.velocity.z);
					
					if (coll.contacts.Length > 0) {
						explode.ActiveExplosion(coll.contacts[0].point, coll.transform, transform);
					} else {
						explode.ActiveExplosion(coll.transform.position, coll.transform, transform);
					}
				} else {

					SelfDrive sd = coll.transform.GetComponentInChildren<SelfDrive>();
					if (sd && sd.isOtobus) {
						angle = 15;
					}

					// Vector3.Angle is unsigned. Example: an offset of (1, 0, 4) is about 14° and
					// crashes even with nos; (2, 0, 4) is about 26.6° and does not.
					Vector3 vec = coll.transform.position - transform.position;

					float angleBetweenObstacleCar = Vector3.Angle(vec, Vector3.forward);
					
					if(angleBetweenObstacleCar < angle){

						crashed = true;
						crashingTime = Time.time;
						
						coll.rigidbody.constraints = RigidbodyConstraints.None;
						
						crashingMagnitude = Mathf.Abs(rigidbody.velocity.z - coll.rigidbody.velocity.z);
						
						explode.ActiveExplosion(coll.contacts[0].point, coll.transform, transform);
					}
				}

			}else if(!coll.gameObject.tag.Equals("Kuka")){
				// Non-vehicle crashes flag the crash without an explosion, and return on the first
				// qualifying contact.
				foreach(ContactPoint cp in coll.contacts){
					Vector3 vec = cp.point - transform.position;
					
					float angleBetweenObstacleCar = Vector3.Angle(vec, Vector3.forward);

					
					if(angleBetweenObstacleCar < angle){
						
						crashingMagnitude = Mathf.Abs(rigidbody.velocity.z);
						crashed = true;
						crashingTime = Time.time;
						
						return;
					}
				}
			}
		}

		// Kuka contacts never crash the car; they only play a sound, crashed or not.
		if(coll.gameObject.tag.Equals("Kuka")){
			KukaSoundController.Play();
		}

		return;
	}

	/// <summary>
	/// Stops friction effects when any collision ends.
	/// </summary>
	void OnCollisionExit() {
		frictionParticle.particleSystem.Stop();
		frictionSound.Stop();
	}

	/// <summary>
	/// Gyroscope mode uses screen halves; other modes use named GUI buttons.
	/// </summary>
	void GetTouch() {

		if (GameManager.GetControlMode() == GameManager.ControlMode.cGyroscope) {
			GetTouchGyroscopeMode();
		} else {
			GetTouchButtonMode();
		}
	}

	/// <summary>
	/// Acts only while moving forward. With no touches the car accelerates and steer decays toward
	/// zero. With one touch a GUI button is hit-tested. Two or more touches do nothing.
	/// </summary>
	void GetTouchButtonMode() {
		Touch[] touches = Input.touches;
		
		if (rigidbody.velocity.z > 0) {
			
			if (touches.Length == 0) {
				isBraking = false;
				
				if (jetpackController.IsNosActive()) {
					if (throttle < nosThrottle) {
						throttle += jetPackAcceleration;
					}
				} else {
					if (throttle < maxThrottle) {
						throttle += acceleration;
					}
				}

				if (throttle < 0) {
					throttle = 0;
				}
				
				brakeMarker.renderer.material = brakeMaterials[0];
				
				if (canUseJetpack) {
					nosMarker.renderer.material = nosMaterials[0];
				}
				
				// Steer lerps toward 0 at rate 8 per second and snaps to 0 below 0.01 to end the
				// tail.
				if (steer != 0) {
					float speed = 8f;
					steer = Mathf.Lerp(steer, 0, Time.deltaTime * speed);
					
					if (Mathf.Abs(steer) < 0.01) {
						steer = 0;
					}
				}

			} else if (touches.Length == 1) {
				
				Vector3 fingerPos;
				
				fingerPos = touches[0].position;

				
				// The ray from guiCamera hits only layer 10 within 1000 units, and the button is
				// identified by its object name.
				Ray ray = guiCamera.ScreenPointToRay(fingerPos);
				RaycastHit hit;
				LayerMask mask = 1 << 10;
				Physics.Raycast(ray, out hit, 1000, mask.value);
				
				if (hit.transform != null) {
					string hitname = hit.transform.name;
					
					// Pause logs a button event through FlurryCaller, mutes audio, remembers
					// active nos, freezes time and shows the pause menu.
					if (hitname.Equals("Pause")) {
						
						//Flurry
						Dictionary<string, string> articleParams = new Dictionary<string, string>();
						articleParams.Add(GameManager.pressedButtonString, "Pause");
						FlurryCaller.FlurryLogEventWithParameters (GameManager.pressedButtonEvent, articleParams, false);
						
						AudioListener.volume = 0;
						if (jetpackController.IsNosActive()) {
							jetpackOnPause = true;
						}
						GameManager.isGamePaused = true;
						Time.timeScale = 0;
						pauseMenu.SetActive(true);
						
					} else if (hitname.Equals("Left Button")) {
						
						// Holding a side button lerps steer toward that limit at rate 6 per
						// second, so it approaches the limit over several frames.
						float steerSpeed = 6;
						steer = Mathf.Lerp(steer, carSteerLimitMin, Time.deltaTime * steerSpeed);
						
					} else if (hitname.Equals("Right Button")) {
						
						float steerSpeed = 6;
						steer = Mathf.Lerp(steer, carSteerLimitMax, Time.deltaTime * steerSpeed);
						
					} else if (hitname.Equals("NOSPedal") && canUseJetpack) {
						
						if (canUseJetpack) {
							// Holding the nos pedal turns nos on and raises throttle toward
							// nosThrottle.
							nosMarker.renderer.material = nosMaterials[1];
						}
						
						brakeMarker.renderer.material = brakeMaterials[0];
						
						
						if (!jetpackController.IsNosActive()) {
							jetpackController.setActiveNos(true);
						}
						
						isBraking = false;
						if (jetpackController.IsNosActive()) {
							if (throttle < nosThrottle) {
								throttle += jetPackAcceleration;
							}
						} else {
							if (throttle < maxThrottle) {
								throttle += acceleration;
							}
						}
					} else if (hitname.Equals("BrakePedal")) {
						// Braking needs HornActivator.CanUseJetpack() to be true. It then lowers
						// throttle, lights the brake marker and cancels nos.
						if (HornActivator.CanUseJetpack()) {
							
							brakeMarker.renderer.material = brakeMaterials[1];
							
							if (canUseJetpack) {
								nosMarker.renderer.material = nosMaterials[0];
							}
							
							if (throttle > 0) {
								throttle -= brakeAcc;
							}
							isBraking = true;
							
							if (jetpackController.IsNosActive()) {
								jetpackController.setActiveNos(false);
							}
						}
					} else {
						Debug.Log("Unexpected Hit : " + hitname);
					}
				}
			}
		}
	}

	/// <summary>
	/// Steering here comes from tilt in GetInput, and touches act only while moving forward. The
	/// left half of the screen brakes, the right half below the top 10% drives nos, and the top
	/// band of the right half hit-tests Pause.
	/// </summary>
	void GetTouchGyroscopeMode() {
		Touch[] touches = Input.touches;
		
		if (rigidbody.velocity.z > 0) {
			
			if (touches.Length == 0) {
				isBraking = false;
				if (jetpackController.IsNosActive()) {
					if (throttle < nosThrottle) {
						throttle += jetPackAcceleration;
					}
				} else {
					if (throttle < maxThrottle) {
						throttle += acceleration;
					}
				}

				if (throttle < 0) {
					throttle = 0;
				}
				
				brakeMarker.renderer.material = brakeMaterials[0];
				
				if (canUseJetpack) {
					nosMarker.renderer.material = nosMaterials[0];
				}
				
			} else if (touches.Length == 1) {
				
				Vector3 fingerPos;
				
				fingerPos = touches[0].position;
					
				// Example on a 1080×1920 screen: x below 540 brakes, and on the right a y of 1728
				// or more, counted from the bottom, checks for Pause.
				if (fingerPos.x < Screen.width * 0.5f) {
					
					if (HornActivator.CanUseJetpack()) {
						brakeMarker.renderer.material = brakeMaterials[1];
						
						if (canUseJetpack) {
							nosMarker.renderer.material = nosMaterials[0];
						}
						if (throttle > 0) {
							throttle -= brakeAcc;
						}
						isBraking = true;
						
						if (jetpackController.IsNosActive()) {
							jetpackController.setActiveNos(false);
						}
					}
					
				} else {
					if (canUseJetpack) {
						nosMarker.renderer.material = nosMaterials[1];
					}
					
					brakeMarker.renderer.material = brakeMaterials[0];
					
					// Without a selected missile, touching the right half only changes the
					// markers.
					if (fingerPos.y < Screen.height * 0.9f) {
						if (canUseJetpack) {
							if (!jetpackController.IsNosActive()) {
								jetpackController.setActiveNos(true);
							}
							
							
							
							isBraking = false;
							if (jetpackController.IsNosActive()) {
								if (throttle < nosThrottle) {
									throttle += jetPackAcceleration;
								}
							} else {
								if (throttle < maxThrottle) {
									throttle += acceleration;
								}
							}
						}
					} else {
						Ray ray = guiCamera.ScreenPointToRay(fingerPos);
						RaycastHit hit;
						LayerMask mask = 1 << 10;
						Physics.Raycast(ray, out hit, 1000, mask.value);
						
						if (hit.transform != null && hit.transform.name.Equals("Pause")) {

							Dictionary<string, string> articleParams = new Dictionary<string, string>();
							articleParams.Add(GameManager.pressedButtonString, "Pause");
							FlurryCaller.FlurryLogEventWithParameters (GameManager.pressedButtonEvent, articleParams, false);
							
							AudioListener.volume = 0;
							if (jetpackController.IsNosActive()) {
								jetpackOnPause = true;
							}
							GameManager.isGamePaused = true;
							Time.timeScale = 0;
							pauseMenu.SetActive(true);
						}
					}
				}
			} 


		}
	}

	/// <summary>
	/// Clears crash state and rolls the car back 30 units in z to x = 6. It restarts at
	/// startingSpeed with a blink period, restarts the checkpoint and wastes the passenger's coins.
	/// </summary>
	public void ResetCar() {

		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		crashed = false;
		popUpActivated = false;

		isRoadBorder = false;

		isOutOfMoney = false;
		isParticlePlayed = false;

		Vector3 pos = transform.position;
		
		pos -= 30 * Vector3.forward;
		pos.x = 6f;
		
		steer = 0;

		transform.localRotation = Quaternion.identity;

		// Averages topSpeed with GameManager.topSpeed. Example: 120 and 80 give 100.
		topSpeed = (GameManager.topSpeed + topSpeed)*0.5f;
		velocity = startingSpeed;
		previousVelocity = velocity;

		rigidbody.velocity = velocity * Vector3.forward;

		if (jetpackController.IsNosActive()) {
			jetpackController.setActiveNos(false);
		}

		transform.position = pos;
		
		crashingParticle.particleSystem.Stop();
		explode.FinishExplosion();

		edsController.enabled = true;

		resetTime = Time.time;
		isBlinking = true;

		// Pending passes from before the crash are discarded.
		nosSemaphore=0;
		
		checkPoint.isCountdownStopped = false;
		checkPoint.ResetCheckpointTime();
		passengerController.WasteCoins();

		resetAfterBlinking = false;

		isTimeOut = false;
	}
}
