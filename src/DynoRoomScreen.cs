/*
 * Runs a dyno session for the current vehicle and shows its power figures. Enabling the component
 * calls ShowDyno, which rebuilds the vehicle on the rollers and shows either the start button or
 * the buy-runs panel. RunNow spends one run and forces full throttle, and Update ends the run once
 * drivetrain rpm passes maxRPM. After resultsDelay real seconds, ShowResults gives the dynometer a
 * power multiplier, fuel tune and power-adder values, then shows the peak and average results. The
 * started and runComplete flags move through idle, running, waiting for results, then idle again.
 */
using UnityEngine;

public class DynoRoomScreen : MonoBehaviour {

	public int currentPowerAdder = 1;
	public float maxAngularDrag = 50.0f;
	/// <summary>
	/// Floor that FixedUpdate eases angular drag toward during a run; it defaults to 0.
	/// </summary>
	public float leastAngularDrag;
	/// <summary>
	/// Used as the Lerp factor: at 1.0 the drag drops to leastAngularDrag on the first physics
	/// step, while 0.5 with drag 50 and floor 0 gives 25, 12.5 and so on.
	/// </summary>
	public float dragDamping = 1.0f;
	public UILabel maxHP;
	public UILabel maxTQ;
	public UILabel avgHP;
	public UILabel avgTQ;
	public UILabel runsLeft;
	public Dynometer dynometer;
	public Transform rollerContact;
	public GameObject results;
	public GameObject dynoRoom;
	public GameObject graph;
	public GameObject startButton;
	public GameObject buyRunsScreen;
	public UILabel option1Cost;
	public UILabel option2Cost;
	public UILabel option3Cost;
	
	/// <summary>
	/// Gold prices indexed by option 0 to 2, read by BuyOption and by the ShowDyno labels;
	/// optionCostsMembers replaces them for members and needs the same three entries.
	/// </summary>
	public int[] optionCosts = { 100, 200, 300 };
	public int[] optionCostsMembers = { 80, 160, 240 };
	
	/// <summary>
	/// True from RunNow until rpm passes maxRPM in Update.
	/// </summary>
	bool started = false;
	
	/// <summary>
	/// Set when a run stops; RunNow refuses to start again until the results have been shown.
	/// </summary>
	bool runComplete = false;
	/// <summary>
	/// Real time is used, so Time.timeScale does not stretch the delay.
	/// </summary>
	float runCompleteTime;
	public float resultsDelay = 3.0f;
	
	Rigidbody vehicleRigidbody;
	public GameObject vehicle;
	
	AxisCarController carController;
	Drivetrain carDrivetrain;
	SoundController carSounds;
	
	void Start () {
		
	}
	
	void OnEnable() {
		ShowDyno();
	}
	
	void FixedUpdate() {
		if (started) {
			if (vehicleRigidbody.angularDrag > leastAngularDrag) {
				// Mathf.Lerp clamps its factor to the range 0 to 1, so dragDamping values above 1
				// act like 1.
				vehicleRigidbody.angularDrag = Mathf.Lerp(vehicleRigidbody.angularDrag, leastAngularDrag, dragDamping);
			}
		} 
	}
	
	void Update() {
		if (started) {
			// ShowDyno sets maxRPM to 11500, so the run stops there.
			if (carDrivetrain.rpm > carDrivetrain.maxRPM) {
				print ("Stopping run...");
				carController.fullThrottleOverride = false;
				carController.clutchDisengaged = true;
				// Drag is zeroed once started is cleared, and FixedUpdate no longer changes it.
				vehicleRigidbody.angularDrag = 0;
				started = false;				
				runComplete = true;
				runCompleteTime = Time.realtimeSinceStartup;
			}
		}
		if (runComplete) {
			// Example: a run that stops at real time 12.0 with resultsDelay 3 shows its results on
			// the first frame after 15.0.
			if (Time.realtimeSinceStartup > runCompleteTime + resultsDelay) {
				print ("Showing results...");
				ShowResults();
				runComplete = false;
				started = false;
			}
		}
	}
	
	public void RunNow() {
		// A run needs at least one paid run and no run in progress or waiting for results; the
		// balance is reduced only after the car is put into full throttle.
		if (GameState.DynoBalance > 0 && !started && !runComplete) {
			print ("Running");
			started = true;
			// The run starts at maxAngularDrag, which FixedUpdate then eases down.
			vehicleRigidbody.angularDrag = maxAngularDrag;
			carController.clutchDisengaged = false;
			carController.fullThrottleOverride = true;
			GameState.SpendDyno();
		}
	}
	
	public void BuyOption1() {
		// Each button passes an option index and a run count: 20, 50 or 100 runs.
		BuyOption(0, 20);
	}
	
	public void BuyOption2() {
		BuyOption(1, 50);
	}
	
	public void BuyOption3() {
		BuyOption(2, 100);
	}
	
	/// <summary>
	/// Looks up the price by index, and for members the member price replaces it. A Complete
	/// purchase adds the runs and swaps the buy panel for the start button; any other status opens
	/// the coin shop.
	/// </summary>
	void BuyOption(int option, int runs) {
		int cost = optionCosts[option];
		if (GameState.IsMember) cost = optionCostsMembers[option];
		if (Purchase.ItemForGold(cost) == PurchaseStatus.Complete) {
			GameState.AddDynoRuns(runs);
			startButton.SetActive(true);
			buyRunsScreen.SetActive(false);
			UIController.Instance.PopMessage("Runs added! Thanks!");
		}
		else {
			UIController.Instance.ShowScreen("BuyCoins");
			UIController.Instance.PopMessage("You don't have enough gold. You can purchase some here.");
		}		
	}
	
	public void ShowDyno() {
		results.SetActive(false);
		graph.SetActive(false);
		started = false;
		
		print ("Showing dyno");
		
		if (GameState.IsMember) {
			option1Cost.text = optionCostsMembers[0].ToString() + " Gold";
			option2Cost.text = optionCostsMembers[1].ToString() + " Gold";
			option3Cost.text = optionCostsMembers[2].ToString() + " Gold";
		}
		else {
			option1Cost.text = optionCosts[0].ToString() + " Gold";
			option2Cost.text = optionCosts[1].ToString() + " Gold";
			option3Cost.text = optionCosts[2].ToString() + " Gold";
		}
		
		// A zero or negative balance shows the buy panel instead of the start button.
		if (GameState.DynoBalance <= 0) {
			// Show buy runs
			startButton.SetActive(false);
			buyRunsScreen.SetActive(true);
		}
		else {
			// Show start button
			startButton.SetActive(true);
			buyRunsScreen.SetActive(false);			
		}
			
		if (vehicle != null) {
			// The previous instance is destroyed so that enabling again does not stack vehicles in
			// the room.
			Destroy(vehicle);
			vehicle = null;
		}
		
		vehicle = (GameObject)Instantiate(Resources.Load(GameState.CurrentVehicle.resourceName));	
		vehicleRigidbody = vehicle.GetComponent<Rigidbody>();
		Vehicle nolimitVehicle = Vehicle.GetByResourceName(GameState.CurrentVehicle.resourceName);
		print ("OT: " + nolimitVehicle.OptimalTiming().ToString());
		print ("OFR: " + nolimitVehicle.OptimalFuelRate().ToString());
		carController = vehicle.GetComponent<AxisCarController>();
		MobileCarControllerProxy carInput = vehicle.GetComponent<MobileCarControllerProxy>();
		// These settings tune input and engine sound for the dyno only; carInput.isDyno marks the
		// proxy as dyno-driven.
		carController.minThrottle = 0.3f;
		carController.throttleTime = 100.0f;
		carController.smoothInput = true;
		carInput.isDyno = true;
		
		carSounds = vehicle.GetComponent<SoundController>();
		carSounds.engineThrottlePitchFactor = 1.5f;
		
		carDrivetrain = vehicle.GetComponent<Drivetrain>();
		carDrivetrain.maxRPM = 11500.0f;
		
		vehicle.transform.parent = dynoRoom.transform;
		
		vehicle.transform.rotation = Quaternion.Euler(0,180,0);	

		// Loaded before the style code below reads hasBlower and hasWheelieBar.
		GameState.CurrentVehicle.LoadUserData();

		ApplyVehicleStyle style = vehicle.GetComponent<ApplyVehicleStyle>();
		style.showScoop = GameState.CurrentVehicle.hasBlower;
		style.showWheelieBars = GameState.CurrentVehicle.hasWheelieBar;
		style.SetAccessories(Style.Translate(style, GameState.CurrentVehicle));

		Transform rearWheelContact = vehicle.transform.FindChild("RearWheelContact");
		
		// Moves the car by the gap between the two contact points so the rear wheel sits on the
		// roller. Example: roller at (0,0.5,0) and wheel contact at (0,0.3,1) move the car by
		// (0,0.2,-1).
		vehicle.transform.position += (rollerContact.position - rearWheelContact.position);

		// Horizontal movement and yaw are frozen; the body can still move vertically, pitch and
		// roll.
		vehicle.transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY;
		
		results.SetActive(false);
		dynoRoom.SetActive(true);
		
		print ("Done");
		
	}
	
	void ShowResults() {
		runsLeft.text = "You have " + GameState.DynoBalance.ToString() + " runs left.";
		this.results.SetActive(true);
		dynoRoom.SetActive(false);
		graph.SetActive(true);
		// The graph's rpm range runs 1200 past the vehicle's MaxRevs.
		dynometer.maxRPM = (int)(GameState.CurrentVehicle.MaxRevs() + 1200);		
		
		// Starts as the ratio of tuned total power to base power, then is reduced by the adder
		// below.
		float hpMultiplier = (GameState.CurrentVehicle.TotalPowerTuned / GameState.CurrentVehicle.basePower);

		// Determine adder type
		int adderType = 0;
		// Adder codes: 0 none, 1 blown, 2 turbo, 3 nitrous; any other name stays 0.
		if (GameState.CurrentVehicle.PowerAdder == "Blown")
			adderType = 1;
		else if (GameState.CurrentVehicle.PowerAdder == "Turbo")
			adderType = 2;
		else if (GameState.CurrentVehicle.PowerAdder == "Nitrous")
			adderType = 3;

		// Determine adder percentage
		float adderPercent = 0.0f;
		// Stages 1 to 4 map to 0.4, 0.7, 0.9 and 1.0; any other stage leaves 0.
		switch (GameState.CurrentVehicle.powerAdderStage) {
		case 1:
			adderPercent = 0.4f;
			break;
		case 2:
			adderPercent = 0.7f;
			break;
		case 3:
			adderPercent = 0.9f;
			break;
		case 4:
			adderPercent = 1.0f;
			break;
		}

		float tuneValue = GameState.CurrentVehicle.FuelTunePercentage();

		// Half the adder share is removed. Example: a multiplier of 1.5 at stage 2 (0.7) becomes
		// 1.15.
		hpMultiplier = hpMultiplier - (adderPercent / 2);

		print ("PA Stage: " + GameState.CurrentVehicle.powerAdderStage);
		print ("PA: " + GameState.CurrentVehicle.PowerAdder);
		print ("Base power: " + GameState.CurrentVehicle.basePower);
		print ("Total power: " + GameState.CurrentVehicle.TotalPower);
		print ("Max RPM: " + GameState.CurrentVehicle.MaxRevs());
		print ("Fuel Rate: " + GameState.CurrentVehicle.tune.fuelRate);
		print ("Ignition Timing: " + GameState.CurrentVehicle.tune.ignitionTiming);
		print ("Tune: " + tuneValue);
		print ("Power multiplier: " + hpMultiplier.ToString());

		DynometerResults results = dynometer.Calculate(hpMultiplier,
		                                               tuneValue,
		                                               adderType,
		                                               adderPercent,
		                                               new Vector2(-.005f, 0.005f));
		
		// Peak values use the y component of the returned points, rounded to whole numbers.
		maxHP.text = results.MaxHP.y.ToString("0");
		maxTQ.text = results.MaxTQ.y.ToString("0");
		avgHP.text = results.AverageHP.ToString("0");
		avgTQ.text = results.AverageTQ.ToString("0");
	}
}
