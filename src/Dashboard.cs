/*
 * Each frame, pushes the local player's drivetrain RPM, gear and rigidbody speed to shared UI
 * widgets and lights a shift light above shiftLightRPM.
 */
using UnityEngine;

public class Dashboard : MonoBehaviour {

	public bool activate;
	public AxisCarController carController;
	public Drivetrain drivetrain;
	public MobileCarControllerProxy controllerProxy;
	public float shiftLightRPM = 7000f;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (GameState.currentRace == null || neverUpdate || controllerProxy.isAI || (!controllerProxy.IsMine && GameState.currentRace.type == RaceType.MULTIPLAYER)) {
			// Latched for the component's lifetime: once it sees no race, an AI car or a remote
			// multiplayer car, Update never resumes.
			neverUpdate = true;
			return;
		}
		// set tac
		UIController.Instance.tachometer.SetValue (drivetrain.rpm);
		UIController.Instance.gear.text = (drivetrain.gear - 1).ToString ();
		UIController.Instance.speed.text = Mathf.RoundToInt (drivetrain.gameObject.GetComponent<Rigidbody> ().velocity.magnitude * 2.23f).ToString ();

		if (drivetrain.rpm > shiftLightRPM) {
			UIController.Instance.ShowShiftLight (true);
		} else {
			UIController.Instance.ShowShiftLight (false);
		}
	}

	private bool neverUpdate = false;
}
