using UnityEngine;

public class MobileCarControllerProxy : Photon.MonoBehaviour
{
	public GameObject car;
	public int myLaneIndex;
	public bool isAI = false;
	public float lastShift;
	public float fullStageDelay;
	public float burnoutTime;
	float lastRPM = 0;
	
	public float launchRPM = 5000f;
	private float tireGripLow = 1.5f;
	private float burnoutWarning = 30f;
	
	public int shiftPoints = 7200; //The target RPM for AI shifts
	public float maxReaction = 1; //The AI waits this long after the expected green light before launching
	
	private float shiftDelay = .3f; //the required delay between AI shifts
	public float shiftPointSwingPercentage = 0.01f; //the percentage of change between AI's shiftpoints
	
	public float fullStageDelayMin = 1f;
	public float fullStageDelayMax = 4f;
	
	public float burnoutDelay = 2f;
	private float minBurnoutTime = 3f;
	private float maxBurnoutTime = 5f;
	
	private float gripGainTime = 2f;
	
	//Smoke effects.
	public ParticleSystem smokeLeft;
	public ParticleSystem smokeRight;
	public ParticleSystem smokeBlowup;
	
	private float preStagedTime = 5000f;
	private int previousThrottle = -1;
	
	public bool isDyno = false; //checks if the car is a dyno car or not
	
	private float loadTime;
	private float burnoutStartTime;
	
	private bool braking;
	
	public Transform preStagedBeam;
	public Transform stagedBeam;
	
	public Transform contactPoint;
	
	private float randomReaction; //AI delay after the expected green light
	private float nextShiftRPM; //Only used by AI, randomized within a percentage of shift point
	private bool launched; //flipped to true when the car launches
	private bool staged; //flipped to true when the car is staged 
	private bool preStaged; //Flipped to true when AI pre-stages
	private bool greenLight; //flipped to true when the game manager tells the AI to launch
	private float greenLightTime; //logs the time the light turned green
	private float launchedTime; //logs the time the car crossed the starting line
	private float expectedGreenTime;
	
	private float launchHelperAmount = -1f;
	//Zero to one, set from the tire temp on launch.  Highest point is at perfect temperature.
	private float gripPercentage = 1f;
	private float launchHelperMax = 10000f;
	private float launchHelperDuration = 1f;
	
	private float launchHelperPowerMax = 1600f;
	private float launchHelperPowerMin = 500f;
	
	private bool startedPreStage;
	private bool burnoutComplete;
	private bool burnoutStarted;
	private float burnoutStoppedTime;
	
	private float maximumRevs = 7700f;
	public bool blewUp;
	public bool canBlowUp = true;
	private float startedToOverrevTime;
	private float blowUpThreshold = 0.6f;
	
	private bool isDQd;
	
	private float currentOffset;
	
	private Transform throttleHandle;
	
	public ParticleSystem[] flames;
	
	//===Car vars
	private AxisCarController carController;
	private Drivetrain carDrivetrain;
	private Axles carAxles;
	private float maxRPM = 0;
	private float throttlePercentage;
	private bool launchControlActivated;
	private bool rollForward;
	
	//===Original Car Vars
	private float originalDrag = 0f;
	private float originalFrontGrip;
	public float originalRearGrip;
	
	private bool started;
	
	private bool justFullyStaged;

	//MultiPlayer purposes
	private bool destroyed;
	private Vector3 latestCorrectPos;                 // We lerp towards this
	private Quaternion latestCorrectRot;                 // We lerp towards this
	
	private Vector3 onUpdatePos;                      // Local copy to avoid issues with Vector3
	private float fraction;
	private float offsetValue = 0;

	private Vector3 correctPlayerPos = Vector3.zero;
	private Quaternion correctPlayerRot = Quaternion.identity;

	//Multi-Player
	private float lastUpdate;

	void Start(){

	}
	
	private void HandleReset(){
		Initialize();
		if (GameState.CurrentVehicle == null && GameState.CurrentHiredGunVehicle != null) {
			maximumRevs = GameState.CurrentHiredGunVehicle.MaxRevs();
		} else if (GameState.CurrentVehicle != null) {
			maximumRevs = GameState.CurrentVehicle.MaxRevs();
		}
	}
	
	private void HandleDQ(int laneIndex){
		if(laneIndex == myLaneIndex && carController != null)
		{
			isDQd = true;
			carController.brakeOverride = true;
			CancelRollForward();
		}
	}
	
	public void Destroy(){
		RaceTiming.Instance.Reset -= HandleReset;
		RaceTiming.Instance.Staged -= HandleStaged;
		RaceTiming.Instance.DQ -= HandleDQ;
		RaceTiming.Instance.GreenLightExpected -= GreenLightExpected;
		destroyed = true;
	}

	public bool IsMine {
		get {
			return photonView.isMine;
		}
	}
	
	public void Initialize(){
		// In multiplayer only the owning client sets up this car; the remote copy is driven by
		// network updates.
		if(this == null || destroyed || ((photonView == null || !photonView.isMine) && GameState.currentRace.type == RaceType.MULTIPLAYER)){
			return;
		}
		carController = gameObject.GetComponent<AxisCarController>();
		carDrivetrain = gameObject.GetComponent<Drivetrain>();
		carAxles = gameObject.GetComponent<Axles>();
		
		if (MultiplayerManager.Instance != null){
			MultiplayerManager.Instance.hadNetworkedCar = false;
		}

		// HandleReset calls Initialize, so each handler is taken off before it is added.
		RaceTiming.Instance.Reset -= HandleReset;
		RaceTiming.Instance.Reset += HandleReset;

		originalFrontGrip = carAxles.frontAxle.forwardGripFactor;
		originalRearGrip = carAxles.rearAxle.forwardGripFactor;
		
		// Zeroes speed, rpm and all four wheel spins so a reset starts from rest in gear 2.
		carDrivetrain.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
		carDrivetrain.gear = 2;
		carDrivetrain.rpm = 0;
		carDrivetrain.wheelTireVelo = 0f;

		carAxles.allWheels[0].angularVelocity = 0f;
		carAxles.allWheels[1].angularVelocity = 0f;
		carAxles.allWheels[2].angularVelocity = 0f;
		carAxles.allWheels[3].angularVelocity = 0f;
		
		isDQd = false;
		
		// Bools
		launched = false;
		staged = false;
		preStaged = false;
		greenLight = false;
		greenLightTime = 0f;
		launchedTime = 0f;
		launchHelperAmount = -1f;
		expectedGreenTime = 0f;
		preStagedTime = 5000f;
		
		startedPreStage = false;
		burnoutComplete = false;
		burnoutStarted = false;
		burnoutStoppedTime = 0f;
		
		// Floats
		burnoutStartTime = 0f;
		lastShift = 0f;
		throttlePercentage = 0f;
		
		launchControlActivated = false;
		
		rollForward = false;
		
		loadTime = 0f;
		burnoutStartTime = 0f;
		
		// CarController
		carController.brakeOverride = false;
		carController.throttleOverride = 0f;
		carController.clutchDisengaged = true;
		
		// Calculated once per race
		nextShiftRPM = shiftPoints;
		randomReaction = maxReaction;
		fullStageDelay = Random.Range(fullStageDelayMin, fullStageDelayMax);
		burnoutTime = Random.Range(minBurnoutTime, maxBurnoutTime);
		
		
		// Events to subscribe to
		RaceTiming.Instance.GreenLightExpected -= GreenLightExpected;
		RaceTiming.Instance.GreenLightExpected += GreenLightExpected;


		UIController.Instance.brakeButton.SetActive(false);
		RaceTiming.Instance.Staged -= HandleStaged;
		RaceTiming.Instance.Staged += HandleStaged;
		RaceTiming.Instance.DQ -= HandleDQ;
		RaceTiming.Instance.DQ += HandleDQ;
		
		maxRPM = carDrivetrain.maxRPM;
		// Drag is forced to 0 before being saved as originalDrag, so "original" drag is always 0.
		gameObject.GetComponent<Rigidbody>().drag = 0.0f;
		originalDrag = gameObject.GetComponent<Rigidbody>().drag;

		if(!isAI){
			UIController.Instance.shiftLabel.text = "Burnout";
			UIController.Instance.tireTemp.SetValue(0f);
		}
		
		loadTime = Time.time;
	}
	
	private void CancelRollForward(){
		rollForward = false;
	}
	
	private void StartRollForward(){
		rollForward = true;
	}
	
	private void HandleStaged(int laneIndex, bool fullyStaged){
		if(this == null || destroyed || (!photonView.isMine && GameState.currentRace.type == RaceType.MULTIPLAYER)){
			// In multiplayer, staging events are ignored on the remote copy of a car.
			return;
		}
		if(laneIndex == myLaneIndex){
			//Should start decelerating, shifting to neutral in a second and not brake until they reach the initial staging line.
			carController.brakeOverride = true;
			throttlePercentage = 0f;
			CancelRollForward();
			if(fullyStaged)
			{
				if(!isAI){
					UIController.Instance.shiftLabel.text = "Shift";
				}
				staged = true;
				justFullyStaged = true;
				if(!isAI && GameState.currentRace.isTutorial){
					Tutorial.Instance.Staged();
				}
			}
			else{ //If its not fully staged
				// preStagedTime starts the AI's fullStageDelay wait before rolling on to the
				// second beam.
				preStagedTime = Time.time;
				preStaged = true;
				if(!isAI && GameState.currentRace.isTutorial){
					Tutorial.Instance.PreStaged();
				}
			}
		}
	}
	
	private void GreenLightExpected(int laneIndex, float expectedTime){
		if(this == null || destroyed || (!photonView.isMine && GameState.currentRace.type == RaceType.MULTIPLAYER)){
			return;
		}
		if(laneIndex == myLaneIndex){
			expectedGreenTime = expectedTime;
		}
	}
	
	private void FixedUpdate(){
		if(this == null || GameState.currentRace == null || destroyed || (!photonView.isMine && GameState.currentRace.type == RaceType.MULTIPLAYER)){
			return;
		}
		//This is the rolling forward.
		if(rollForward){
			//Let the car roll forward.
			carController.brakeOverride = false;
			//Depending on if player previously pre-staged, distance gained by this roll should vary.
			
			//Make sure that the player can only pre-stage if not fully staged.
			float beamPos = RaceTiming.Instance.preStagedBeam.position.z;
			// Before pre-staging the car aims for the pre-stage beam, afterwards for the stage
			// beam.
			if(preStaged){
				beamPos = RaceTiming.Instance.stagedBeam.position.z;
			}
			
			//If prestaged, don't want to limit car to x units/sec under its own thrust.
			float minClamp = 1;
			if(preStaged){
				minClamp = 500;
			}
			
			// Distance along z between the contact point and the target beam, using absolute
			// values so it works on either side of zero.
			float distToCenter = Mathf.Abs(Mathf.Abs(contactPoint.position.z) - Mathf.Abs(beamPos));
			
			// Push grows with distance (180 per unit); at least 1 when not pre-staged, at least
			// 500 once pre-staged so the car still creeps to the staged beam.
			float distToCenterClamped = Mathf.Clamp(distToCenter * 180f, minClamp, 500000);
			
			// Braking force grows as the car nears the beam, e.g. 2 units away gives (17 - 2) *
			// 200 = 3000.
			float decelDist = (17 - distToCenter) * 200;
			
			if(gameObject.GetComponent<Rigidbody>().velocity.magnitude < 3){ //We want the car to roll at 3 units/sec at the most under its own thrust.
				carDrivetrain.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.forward * distToCenterClamped);
			}
			
			//Stop after you have crossed the beams, but only if you didn't pre-stage.  It's cool letting you roll if you're prestaged.
			if(!preStaged && distToCenter < 5){
				if(gameObject.GetComponent<Rigidbody>().velocity.magnitude > 0.7f){
					carDrivetrain.gameObject.GetComponent<Rigidbody>().AddForce(-Vector3.forward * decelDist);
				}
			}
			
			if(gameObject.GetComponent<Rigidbody>().velocity.magnitude > 5){ //Emergency brake, should rarely happen.
				carDrivetrain.gameObject.GetComponent<Rigidbody>().AddForce(-Vector3.forward * 4000);
			}
			
		}
		
		// The helper force skips the vehicle named "FunnyCar"; CurrentVehicle is null when racing a
		// hired vehicle, as HandleReset allows.
		if(launched && Time.time - launchedTime < launchHelperDuration && (GameState.CurrentVehicle == null || GameState.CurrentVehicle.resourceName != "FunnyCar")){
			// Falls linearly from 1 at launch to 0 after launchHelperDuration seconds.
			float helperAmount = 1 - (Time.time - launchedTime) / launchHelperDuration; //Should be in range 0-1 depending on how long it's been from greenlight time
			// Computed once per launch and cached; -1 marks it as not yet set.
			if(launchHelperAmount < 0){
				// Scaled by where maxPower sits between 500 and 1600, e.g. maxPower 1050 gives 0.5
				// * 10000 = 5000 before the grip factor. Power below 500 gives a negative amount,
				// so no help is added.
				launchHelperAmount = carDrivetrain.maxPower - launchHelperPowerMin;
				float minMaxDif = launchHelperPowerMax - launchHelperPowerMin;
				
				if(!isAI){
					launchHelperAmount = (launchHelperAmount / minMaxDif) * launchHelperMax * gripPercentage; 
				}else{
					launchHelperAmount = (launchHelperAmount / minMaxDif) * launchHelperMax;
				}
			}
			if(helperAmount > 0 && launchHelperAmount > 0){
				carDrivetrain.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.forward * (helperAmount * launchHelperAmount));
			}
		}
	}
	
	private void Update(){
		if(this == null || destroyed || GameState.currentRace == null){
			return;
		}


		// Keeps the car under the track so localPosition matches what the network syncs.
		if(transform.parent == null){
			transform.parent = UIController.Instance.track.transform;
		}
		
		//Multiplayer Controls
		if(!photonView.isMine && GameState.currentRace.type == RaceType.MULTIPLAYER && !isDyno){
			// The first frame a remote car is seen, it becomes the network car and is placed in
			// the lane opposite the local player.
			if(MultiplayerManager.Instance.networkCar != this){
				MultiplayerManager.Instance.networkCar = this;
				
				MultiplayerManager.Instance.HaveNetworkCar();

				UIController.Instance.HideWaiting();

				gameObject.GetComponent<Drivetrain>().isNetworkedCar = true;
				carDrivetrain = gameObject.GetComponent<Drivetrain>();
				carAxles = gameObject.GetComponent<Axles>();

				transform.position = new Vector3(RaceTiming.Instance.lanePositionsX[RaceTiming.Instance.playerLaneIndex == 0 ? 1 : 0], 0.437494f, -73.8639f);
				
				latestCorrectPos = transform.position;
				onUpdatePos = transform.position;
			}
			
			SyncedMovement();
			
			return;
		}
		else if(GameState.currentRace.type == RaceType.MULTIPLAYER && !MultiplayerManager.Instance.hadNetworkedCar){
			//Don't do anything regardless, they shouldn't even be enabled.
			return;
		}
		
		if(carDrivetrain == null){
			return;
		}
		
		// After a finished run, throttle is cut, brakes set and drag raised to 0.2 to stop the
		// car.
		if(RaceTiming.Instance.runComplete[myLaneIndex])
		{
			throttlePercentage = 0f;
			carController.throttleOverride = 0f;
			//Enable Brakes
			carController.fullThrottleOverride = false;
			carController.brakeOverride = true;
			//Disable Clutch
			carController.clutchDisengaged = true;
			
			gameObject.GetComponent<Rigidbody>().drag = .2f;
		}
		 
		//AI
		if(isAI){
			//Relevant RPM compare tells when the AI should shift to higher gear, setting can be recalculated to = shiftPoints after every shift
			if(launched && carDrivetrain.rpm > nextShiftRPM && Time.time - lastShift > shiftDelay){
				// Gear is capped at the last gear ratio index; the timer and next shift point
				// still reset when capped.
				if(carDrivetrain.gear < carDrivetrain.gearRatios.Length - 1){
					carDrivetrain.gear++;
				}
				lastShift = Time.time;
				// Next shift point swings randomly around shiftPoints, e.g. 7200 with 0.01 gives
				// 7128 to 7272.
				nextShiftRPM = shiftPoints * Random.Range(1f - shiftPointSwingPercentage, 1f + shiftPointSwingPercentage);
			}
			
			//If there's a gap in between the beams, let the AI roll forward to fully stage.
			if(!staged && preStaged && Time.time - preStagedTime > fullStageDelay){
				StartRollForward();
			}
			// justFullyStaged makes this launch-control setup run once per staging.
			if(staged && !launched && justFullyStaged)
			{
				//Begin launch sequence!
				carController.clutchDisengaged = true;
				gameObject.GetComponent<Rigidbody>().drag = originalDrag;
				carDrivetrain.maxRPM = launchRPM;
				carDrivetrain.revLimiterTime = .0f;
				throttlePercentage = 1f;
				launchControlActivated = true;
				justFullyStaged = false;
			}
			if(!burnoutStarted && !burnoutComplete){
				if(Time.time - loadTime > burnoutDelay){
					StartBurnout();
				}
			}
			if(burnoutStarted && !burnoutComplete){
				if(Time.time - burnoutStartTime > burnoutTime){
					StopBurnout();
				}
			}
		}
		
		if(!isAI) {
			
			CheckSpin();
			//Controls
			//If staged but not launched, holding down the launch control revs the engine.
			if(staged && !launched && Input.GetMouseButton(0))
			{
				RaycastHit hit;
				Ray myRay = UIController.Instance.uiCamera.ScreenPointToRay(Input.mousePosition);
				
				if(Physics.Raycast(myRay, out hit, 100)){
					
					if(hit.collider.gameObject.name == "LaunchControl") {
						if(!launchControlActivated){
							gameObject.GetComponent<Rigidbody>().drag = originalDrag;
							carDrivetrain.maxRPM = launchRPM;
							carDrivetrain.revLimiterTime = .0f;
							throttlePercentage = 1f;
							launchControlActivated = true;
							carController.brakeOverride = true;
						}
					}
					
				}
			}
			
			// The engine only blows after staying above maximumRevs for longer than
			// blowUpThreshold; any frame below the limit resets the timer in the else branch.
			if(launched && carDrivetrain.rpm > maximumRevs && !blewUp && canBlowUp){
				if(Time.time - startedToOverrevTime > blowUpThreshold){
					if(smokeBlowup != null){
						smokeBlowup.Play();
					}
					UIController.Instance.BlownUp();
					carController.fullThrottleOverride = false;
					// After blowing up, throttle is held at 20% and the Brake button is ignored.
					throttlePercentage = .2f;
					blewUp = true;
				}
			}else{
				startedToOverrevTime = Time.time;
			}
			
			// Launch happens on releasing the press that armed launch control, so the release must
			// follow arming while staged.
			if(staged && !launched && Input.GetMouseButtonUp(0) && launchControlActivated){
				
				// Grip must be set from the tire temp before launch so gripPercentage is ready for
				// the launch helper force.
				SetTireGrip();
				
				//Begin launch sequence!
				carDrivetrain.gear = 2;
				carController.fullThrottleOverride = true;
				carController.clutchDisengaged = false;
				launchedTime = Time.time;
				launched = true;
				// Restores the limiter that launch control lowered to launchRPM.
				carDrivetrain.maxRPM = maxRPM;
				carDrivetrain.revLimiterTime = .1f;
				
				launchControlActivated = false;
				//Disable Brakes
				carController.brakeOverride = false;

				if(GameState.currentRace.isTutorial){
					Tutorial.Instance.Launched();
				}

				//Enable the brake button once launched.
				UIController.Instance.brakeButton.SetActive(true);
			}
			
			if(burnoutStarted && !burnoutComplete){
				if(Input.GetMouseButtonUp(0)){
					//stop the burnout and remove rear grip
					StopBurnout();
					//Warn the player if the burnout wasn't long enough.
					if(UIController.Instance.tireTemp.value < burnoutWarning){
						UIController.Instance.PopMessage("Your burnout wasn't long enough, next time make sure to hold down the burnout button until the tire temp guage is in the upper green. A bad burnout will cause your tires to spin on launch.");
					}
				}
			}
			
			//Visuals for burnout
			if(burnoutStarted && !burnoutComplete){
				UIController.Instance.tireTemp.SetValue((Time.time - burnoutStartTime) * 15);
			}else if(burnoutComplete){
				UIController.Instance.tireTemp.SetValue(UIController.Instance.tireTemp.value - (Time.deltaTime * .1f));
			}
			
			if(Input.GetMouseButtonDown(0))
			{
				RaycastHit hit;
				Ray myRay = UIController.Instance.uiCamera.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(myRay, out hit, 100)){
					
					if(hit.collider.gameObject.name == "Shift") {
						if(launched)
						{
							if(carDrivetrain.gearRatios.Length - 1 > carDrivetrain.gear)
							{
								carDrivetrain.gear += 1;
							}
						}
						else if(preStaged && !staged && !RaceTiming.Instance.disqualified[RaceTiming.Instance.playerLaneIndex])
						{							
							StartRollForward();
						}
						else if(!burnoutComplete){
							StartBurnout();
						}
					}else if(hit.collider.gameObject.name == "Brake" && !blewUp){
						braking = true;
						if(launched){
							//Override throttle
							carController.fullThrottleOverride = false;
							carController.brakeOverride = true;
							throttlePercentage = 0f;
						}
					}
					
				}
			}
			
			//Mouse up event on button
			if(Input.GetMouseButtonUp(0)){
				RaycastHit hit;
				Ray myRay = UIController.Instance.uiCamera.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(myRay, out hit, 100)){
					if(hit.collider.gameObject.name == "Brake" && !blewUp){
						braking = false;
						if(launched){
							//Override throttle
							carController.fullThrottleOverride = true;
							carController.brakeOverride = false;
							throttlePercentage = 1f;
						}
					}
				}
			}
		}else{
			// The AI launches only after expectedGreenTime is set and randomReaction seconds have
			// passed since it.
			if(staged && !launched && expectedGreenTime != 0 && Time.time - expectedGreenTime > randomReaction){

				carDrivetrain.gear = 2;
				//Disable Brakes
				carController.brakeOverride = false;
				carController.fullThrottleOverride = true;
				carController.clutchDisengaged = false;
				launchedTime = Time.time;
				launched = true;
				// AI skips the temperature-based grip and gets its full original rear grip back at
				// launch, undoing the 5 set by StopBurnout.
				carAxles.rearAxle.forwardGripFactor = originalRearGrip;
				
				carAxles.rearAxle.wheels[0].forwardGripFactor = originalRearGrip;
				carAxles.rearAxle.wheels[1].forwardGripFactor = originalRearGrip;
				carDrivetrain.maxRPM = maxRPM;
				carDrivetrain.revLimiterTime = .1f;
				
				launchControlActivated = false;
			}
		}
		
		// For gripGainTime seconds after launch, rear grip ramps from 0 up to 80% of original, but
		// only while it is below that 80%; a good launch grip is left alone.
		if(!isAI && launched && Time.time - launchedTime < gripGainTime){
			if(carAxles.rearAxle.forwardGripFactor < originalRearGrip * 0.8f){
				float t = (Time.time - launchedTime) / gripGainTime;
				float grip = originalRearGrip * 0.8f * t;
				carAxles.rearAxle.forwardGripFactor = grip;
				carAxles.rearAxle.wheels[0].forwardGripFactor = grip;
				carAxles.rearAxle.wheels[1].forwardGripFactor = grip;
			}
		}
		
		if(carController != null){
			carController.throttleOverride = throttlePercentage;
		}
		
		//Handles sending network data for the player one RPM of their drivetrain
		if(GameState.currentRace.type == RaceType.MULTIPLAYER && photonView.isMine && Mathf.Abs(carDrivetrain.rpm - lastRPM) > 500){
			MultiplayerManager.Instance.SendRPM((int)carDrivetrain.rpm);
			lastRPM = carDrivetrain.rpm;
		}
		
		//FLAMES
		if( (carDrivetrain.rpm > 5000) && (carController.fullThrottleOverride == true || throttlePercentage == 1) ){
			ControlFlames(true, carDrivetrain.rpm);
		}else{
			ControlFlames(false, carDrivetrain.rpm);
		}
	}
	
	//Controls flames based on the RPM level.
	private void ControlFlames(bool on, float rpm)
	{
		foreach(ParticleSystem flame in flames){
			if(flame.gameObject.activeInHierarchy){
				//Life time of the flame grows with the RPM.
				if(on && flame.isStopped){
					flame.Play();
				}else{
					if(!on && flame.isPlaying){
						flame.Stop();
					}
				}
				// Flame lifetime is 0 at 5000 RPM and 0.1 at 7500; below 5000 it would be
				// negative, but flames are stopped there.
				flame.startLifetime = ( (rpm / 5000f) - 1f) * .2f;
			}
		}
	}
	
	private void CheckSpin() {
		//In case of race being over, rarely happens but stops a crash.
		if(carDrivetrain == null){
			return;
		}
		float average = carDrivetrain.poweredWheels[0].slipVelo / Mathf.Clamp(carDrivetrain.gear, 1, 6);
		if(!RaceTiming.Instance.raceOver){
			// Slip is divided by the gear clamped to 1..6, so the same slip counts less in higher
			// gears; e.g. slip 9 in gear 2 gives 4.5 and shows the indicator.
			if(average > 3){
				UIController.Instance.ShowTractionControl(true);
			}else if(average <= 3){
				UIController.Instance.ShowTractionControl(false);
			}
		}else if(RaceTiming.Instance.raceOver){
			UIController.Instance.ShowTractionControl(false);
		}
	}
	
	private void SetTireGrip(){
		if(isAI){
			return;
		}
		
		//Launch line should be about 50 max, with sweet spot in middle
		
		float gripDif = originalRearGrip - tireGripLow; //Diff between current grip and pure drag tires
		
		// Grip will be set by grip dif * gripPercentage + grip low.
		
		gripPercentage = Mathf.Abs(1 - Mathf.Abs( ( UIController.Instance.tireTemp.value / 50 ) - 1));
		// With zero percentage the grip falls to tireGripLow, so a cold or overheated tire
		// launches on the low-grip value.
		float grip = tireGripLow + (gripDif * gripPercentage);
		carAxles.rearAxle.forwardGripFactor = grip;
		carAxles.rearAxle.wheels[0].forwardGripFactor = grip;
		carAxles.rearAxle.wheels[1].forwardGripFactor = grip;
	}
	
	private void StartBurnout(){
		if(GameState.currentRace.type == RaceType.MULTIPLAYER && photonView.isMine){
			MultiplayerManager.Instance.SendBurnoutState(1);
		}
		
		// Front grip up and rear grip at zero lets the rear wheels spin in place.
		carAxles.frontAxle.forwardGripFactor = 2f;
		carAxles.frontAxle.wheels[0].forwardGripFactor = 2f;
		carAxles.frontAxle.wheels[1].forwardGripFactor = 2f;
		carAxles.rearAxle.forwardGripFactor = 0f;
		carAxles.rearAxle.wheels[0].forwardGripFactor = 0f;
		carAxles.rearAxle.wheels[1].forwardGripFactor = 0f;
		// The tire-temp gauge rises at 15 per second from this time, e.g. 3.3 s reaches about 50,
		// the grip sweet spot.
		burnoutStartTime = Time.time;
		burnoutStarted = true;
		carController.clutchDisengaged = false;
		carDrivetrain.gear = 2;
		throttlePercentage = 1f;
		//Start Smokin!
		smokeLeft.Play();
		smokeRight.Play();
	}
	
	private void StopBurnout(){
		if(GameState.currentRace.type == RaceType.MULTIPLAYER && photonView.isMine){
			MultiplayerManager.Instance.SendBurnoutState(0);
		}
		
		burnoutComplete = true;
		burnoutStarted = false;
		burnoutStoppedTime = Time.time;
		carController.clutchDisengaged = true;
		throttlePercentage = 0f;
		
		carAxles.frontAxle.forwardGripFactor = originalFrontGrip;
		carAxles.frontAxle.wheels[0].forwardGripFactor = originalFrontGrip;
		carAxles.frontAxle.wheels[1].forwardGripFactor = originalFrontGrip;

		// High rear grip holds the car straight while staged; launch replaces it.
		carAxles.rearAxle.forwardGripFactor = 5f; //Should stop car from going too far left and right.
		carAxles.rearAxle.wheels[0].forwardGripFactor = 5f;
		carAxles.rearAxle.wheels[1].forwardGripFactor = 5f;
		
		//Change inertia values to keep car from rolling forward while it's not in motion.
		carAxles.rearAxle.wheels[0].rotationalInertia = 3f;
		carAxles.rearAxle.wheels[1].rotationalInertia = 3f;
		
		//Time to roll forward.
		StartRollForward();
		
		//Stop Smokin!
		smokeLeft.Stop();
		smokeRight.Stop();

		if(!isAI){
			UIController.Instance.shiftLabel.text = "Stage";
			if(GameState.currentRace.isTutorial){
				Tutorial.Instance.BurnoutComplete();
			}
		}
	}
	
	public void SetBurnout(int state){
		if(state == 0){
			if(smokeLeft.isPlaying){
				smokeLeft.Stop();
				smokeRight.Stop();
			}
		}else{
			if(!smokeLeft.isPlaying){
				smokeLeft.Play();
				smokeRight.Play();
			}
		}
	}
	
	public void SetThrottle(bool full){
		gameObject.GetComponent<AxisCarController>().fullThrottleOverride = full;
	}
	
	public void SetRPM(int rpm){
		if(rpm > 5000){
			ControlFlames(true, rpm);
		}else{
			ControlFlames(false, rpm);
		}
		carDrivetrain.rpm = rpm;
	}

	//Sync Movement Code
	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			Vector3 pos = transform.localPosition;
			Quaternion rot = transform.localRotation;

			stream.Serialize(ref pos);
			stream.Serialize(ref rot);
		}
		else
		{
			Vector3 newPos = Vector3.zero;
			Quaternion newRot = Quaternion.identity;

			stream.Serialize(ref newPos);
			stream.Serialize(ref newRot);

			// Forward movement since the last packet; it drives the catch-up offset and wheel
			// spin.
			offsetValue = newPos.z - latestCorrectPos.z;
			// The remote car's height is fixed at 0.55 regardless of the sent y.
			latestCorrectPos = new Vector3(newPos.x, 0.55f, newPos.z);
			
			// Interpolation restarts from the current position toward the newest packet.
			onUpdatePos = transform.localPosition;
			fraction = 0;

			// A remote car that arrives inactive is switched on and snapped to the packet position
			// instead of lerping.
			if(!gameObject.activeSelf){
				gameObject.SetActive(true);
				transform.localPosition = latestCorrectPos;
			}

			latestCorrectRot = newRot;
		}
	}
	
	private void SyncedMovement()
	{
		fraction = fraction + Time.deltaTime;

		Vector3 newPos = latestCorrectPos;

		// Smooths the per-packet jump so one large packet doesn't jolt the car.
		currentOffset = Mathf.Lerp(currentOffset, offsetValue, Time.deltaTime);

		// When the smoothed lag exceeds 2 units, the target moves ahead by 4.5 times the offset to
		// close the gap.
		if(currentOffset > 2){ //Force close if they're too far apart
			newPos = new Vector3(latestCorrectPos.x, latestCorrectPos.y, latestCorrectPos.z + (currentOffset * 4.5f));
		}
		
		// After launch the car only moves forward on screen; targets behind its current spot are
		// ignored.
		if(!launched || newPos.z > onUpdatePos.z){ //We don't care that they're lagging when behind, only in front...
			// Reaches the target 0.5 s after each packet, since fraction grows by deltaTime and is
			// doubled.
			transform.localPosition = Vector3.Lerp(onUpdatePos, newPos, fraction * 2.0f);
		}
		// Rotation is always reset to identity; the received rotation is never applied.
		transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		//Spin tires if vehicle is moving.
		if(offsetValue > 0){
			// Wheel spin is shown in proportion to the last packet's forward movement.
			carAxles.rearAxle.leftWheel.angularVelocity = offsetValue * 15f;
			carAxles.rearAxle.rightWheel.angularVelocity = offsetValue * 15f;
			carAxles.frontAxle.leftWheel.angularVelocity = offsetValue * 15f;
			carAxles.frontAxle.rightWheel.angularVelocity = offsetValue * 15f;
		}else{
			carAxles.rearAxle.leftWheel.angularVelocity = 0f;
			carAxles.rearAxle.rightWheel.angularVelocity = 0f;
			carAxles.frontAxle.leftWheel.angularVelocity = 0f;
			carAxles.frontAxle.rightWheel.angularVelocity = 0f;
		}
	}
	
	private void RotateWheel(Transform wheel)
	{
		wheel.Rotate(100f, 0f, 0f);
	}
}
