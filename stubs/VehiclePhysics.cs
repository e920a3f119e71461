// Stand-in for the vehicle-physics kit: the fields the scripts read and write on a car, with stock
// starting values. Nothing is simulated; the host sets rpm, speed and position as the physics would.
using UnityEngine;

public class AxisCarController : MonoBehaviour
{
	public float minThrottle;
	public float throttleTime = 0.1f;
	public bool smoothInput;
	public bool brakeOverride;
	public float throttleOverride;
	public bool fullThrottleOverride;
	public bool clutchDisengaged;
}

public class Drivetrain : MonoBehaviour
{
	public float rpm;
	public float maxRPM = 7500f;
	public float maxPower = 350f;
	public int gear = 1;
	// Reverse, neutral, then first to fifth.
	public float[] gearRatios = { -2.9f, 0f, 2.66f, 1.78f, 1.3f, 1f, 0.74f };
	public float revLimiterTime = 0.1f;
	public float wheelTireVelo;
	public bool isNetworkedCar;
	public Wheel[] poweredWheels;
}

public class Wheel : MonoBehaviour
{
	public float angularVelocity;
	public float forwardGripFactor = 1f;
	public float rotationalInertia = 1f;
	public float slipVelo;
	public GameObject model;
}

public class Axle
{
	public float forwardGripFactor = 1f;
	public Wheel leftWheel;
	public Wheel rightWheel;
	public Wheel[] wheels;
}

public class Axles : MonoBehaviour
{
	public Axle frontAxle = new Axle();
	public Axle rearAxle = new Axle();
	public Wheel[] allWheels;
}

public class SoundController : MonoBehaviour
{
	public float engineThrottlePitchFactor = 1f;
}
