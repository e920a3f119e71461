/*
 * Runs a two-lane drag race each time its screen is enabled. StartRace destroys the last race's
 * cars, drops its event handlers and clears the per-lane flags. It then loads the current vehicle
 * into the player's lane and, outside multiplayer, an AI copy into the other lane. Each Update
 * adopts the networked opponent car if that lane is empty and checks every car's contact point
 * against the beams. Once both lanes are staged it starts the tree, and once both are finished or
 * disqualified it shows the result a single time.
 */
using UnityEngine;
using System;

/// <summary>
/// Runs a drag race on the race screen: puts the cars on their lanes, watches the beams, runs the
/// tree and times each lane from green to the finish.
/// </summary>
public class RaceTiming : MonoBehaviour
{
	public static RaceTiming Instance;

	public event Action Reset;
	public event Action<int, bool> Staged;
	public event Action<int> DQ;
	public event Action<int, float> GreenLightExpected;

	public Transform preStagedBeam;
	public Transform stagedBeam;
	/// <summary>
	/// Lane 0 runs at x -2 and lane 1 at x 2.
	/// </summary>
	public float[] lanePositionsX = new float[] { -2f, 2f };
	// How far behind the pre-stage beam a car starts.
	public float startDistance = 5f;
	// A staged car whose contact point goes this far past the stage beam has left it.
	public float stageDepth = 0.5f;
	/// <summary>
	/// The green comes this many seconds after both lanes stage: 1.5 on a full tree, 0.4 on a pro
	/// tree.
	/// </summary>
	public float fullTreeDelay = 1.5f;
	public float proTreeDelay = 0.4f;

	public int playerLaneIndex;
	public MobileCarControllerProxy[] cars = new MobileCarControllerProxy[2];
	bool[] preStaged = new bool[2];
	bool[] staged = new bool[2];
	public bool[] runComplete = new bool[2];
	public bool[] disqualified = new bool[2];
	float[] elapsedTime = new float[2];
	/// <summary>
	/// A value of 0 means the tree has not started yet.
	/// </summary>
	float greenTime;
	public bool raceOver;

	void Awake()
	{
		Instance = this;
	}

	void OnEnable()
	{
		StartRace();
	}

	public void StartRace()
	{
		foreach (MobileCarControllerProxy car in cars)
		{
			if (car != null)
			{
				Destroy(car.gameObject);
			}
		}
		// The last race's handlers are dropped here. Only handlers added while the cars are being
		// added below can hear the Reset raised at the end.
		Reset = null;
		Staged = null;
		DQ = null;
		GreenLightExpected = null;

		playerLaneIndex = GameState.playerLaneIndex;
		cars = new MobileCarControllerProxy[2];
		preStaged = new bool[2];
		staged = new bool[2];
		runComplete = new bool[2];
		disqualified = new bool[2];
		elapsedTime = new float[2];
		greenTime = 0f;
		raceOver = false;

		cars[playerLaneIndex] = AddCar(playerLaneIndex, false);
		// In a multiplayer race the opponent's car comes over the network.
		if (GameState.currentRace.type != RaceType.MULTIPLAYER)
		{
			cars[OtherLane(playerLaneIndex)] = AddCar(OtherLane(playerLaneIndex), true);
		}
		if (Reset != null)
		{
			Reset();
		}
	}

	MobileCarControllerProxy AddCar(int lane, bool isAI)
	{
		// Both lanes load the current vehicle, so the AI car is the same model as the player's.
		GameObject vehicle = (GameObject)Instantiate(Resources.Load(GameState.CurrentVehicle.resourceName));
		MobileCarControllerProxy car = vehicle.GetComponent<MobileCarControllerProxy>();
		car.myLaneIndex = lane;
		car.isAI = isAI;
		// With the pre-stage beam at z 0, a car starts at z -5.
		vehicle.transform.position = new Vector3(lanePositionsX[lane], 0f, preStagedBeam.position.z - startDistance);
		car.Initialize();
		return car;
	}

	int OtherLane(int lane)
	{
		return lane == 0 ? 1 : 0;
	}

	void Update()
	{
		if (raceOver || GameState.currentRace == null)
		{
			return;
		}
		int opponentLane = OtherLane(playerLaneIndex);
		if (cars[opponentLane] == null && MultiplayerManager.Instance != null && MultiplayerManager.Instance.networkCar != null)
		{
			cars[opponentLane] = MultiplayerManager.Instance.networkCar;
		}

		bool allStaged = true;
		bool allDone = true;
		for (int lane = 0; lane < cars.Length; lane++)
		{
			// An empty lane holds both flags false, so there is no green and no result until both
			// cars exist.
			if (cars[lane] == null)
			{
				allStaged = false;
				allDone = false;
				continue;
			}
			WatchBeams(lane, cars[lane].contactPoint.position.z);
			allStaged = allStaged && staged[lane];
			allDone = allDone && (runComplete[lane] || disqualified[lane]);
		}

		if (allStaged && greenTime == 0f)
		{
			// Both lanes staged at Time.time 3.0 on a full tree gives green at 4.5. Each lane is
			// told that time once.
			greenTime = Time.time + (GameState.currentRace.treeType == TreeType.PRO ? proTreeDelay : fullTreeDelay);
			for (int lane = 0; lane < cars.Length; lane++)
			{
				if (GreenLightExpected != null)
				{
					GreenLightExpected(lane, greenTime);
				}
			}
		}

		if (allDone)
		{
			// raceOver makes Update return early from now on, so ShowResult runs once.
			raceOver = true;
			ShowResult();
		}
	}

	void WatchBeams(int lane, float z)
	{
		// Pre-stage and stage are each raised once per lane, with false and then true.
		if (!preStaged[lane] && z >= preStagedBeam.position.z)
		{
			preStaged[lane] = true;
			if (Staged != null)
			{
				Staged(lane, false);
			}
		}
		if (!staged[lane] && z >= stagedBeam.position.z)
		{
			staged[lane] = true;
			if (Staged != null)
			{
				Staged(lane, true);
			}
		}
		// A lane that has finished or is disqualified still records beams above but is not checked
		// again.
		if (runComplete[lane] || disqualified[lane])
		{
			return;
		}
		bool isGreen = greenTime != 0f && Time.time >= greenTime;
		// Before the green, a staged car more than stageDepth past the stage beam is disqualified.
		// With the stage beam at z 0.5, that means any z past 1.0.
		if (!isGreen && staged[lane] && z > stagedBeam.position.z + stageDepth)
		{
			Debug.Log("Lane " + lane + " left before the green light.");
			disqualified[lane] = true;
			if (DQ != null)
			{
				DQ(lane);
			}
		}
		else if (isGreen && z >= stagedBeam.position.z + GameState.currentRace.distance)
		{
			runComplete[lane] = true;
			elapsedTime[lane] = Time.time - greenTime;
		}
	}

	void ShowResult()
	{
		int opponentLane = OtherLane(playerLaneIndex);
		// The player's own red light loses even if the opponent also went red. Equal times lose
		// too.
		if (disqualified[playerLaneIndex])
		{
			UIController.Instance.PopMessage("Red light! You left before the green. You lose.");
		}
		else if (disqualified[opponentLane] || elapsedTime[playerLaneIndex] < elapsedTime[opponentLane])
		{
			UIController.Instance.PopMessage("Your time: " + elapsedTime[playerLaneIndex].ToString("0.000") + " s. You win!");
		}
		else
		{
			UIController.Instance.PopMessage("Your time: " + elapsedTime[playerLaneIndex].ToString("0.000") + " s. You lose.");
		}
	}
}
