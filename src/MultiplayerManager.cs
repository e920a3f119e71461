using UnityEngine;

/// <summary>
/// Online races: the race list, hosting and joining, and what the two players send each other
/// during a race.
/// </summary>
public class MultiplayerManager : Photon.MonoBehaviour
{
	public static MultiplayerManager Instance;

	public bool hadNetworkedCar;
	public MobileCarControllerProxy networkCar;

	// The password a private race arrives with, to be replaced by a PIN.
	private const string PRIVATE_MARKER = "SETIT";

	void Awake()
	{
		Instance = this;
	}

	public MultiplayerRace[] GetRaces()
	{
		if (GameState.MultiplayerRaces == null || GameState.MultiplayerRaces.Length == 0)
		{
			GameState.MultiplayerRaces = MultiplayerRace.TempRaces();
		}
		return GameState.MultiplayerRaces;
	}

	public void CreateRace(MultiplayerRace race)
	{
		if (race.password == PRIVATE_MARKER)
		{
			// Six digits, so it fits the PIN keypad.
			race.password = Random.Range(100000, 1000000).ToString();
			UIController.Instance.PopMessage("Your race PIN is " + race.password + ". Give it to your opponent.");
		}

		MultiplayerRace[] races = GetRaces();
		MultiplayerRace[] newRaces = new MultiplayerRace[races.Length + 1];
		races.CopyTo(newRaces, 0);
		newRaces[races.Length] = race;
		GameState.MultiplayerRaces = newRaces;

		GameState.currentRace = race;
		GameState.playerLaneIndex = race.hostLane;
		ShowRaceScreen(race);
		// Hidden when the opponent's car arrives.
		UIController.Instance.waiting.SetActive(true);
	}

	public void JoinRace(MultiplayerRace race)
	{
		GameState.currentRace = race;
		GameState.playerLaneIndex = race.hostLane == 0 ? 1 : 0;
		ShowRaceScreen(race);
	}

	void ShowRaceScreen(MultiplayerRace race)
	{
		if (race.multiplayerRaceType == MultiplayerRaceType.BRACKET)
		{
			UIController.Instance.ShowScreen("DialIn");
		}
		else
		{
			UIController.Instance.ShowScreen("Race");
		}
	}

	public void DialInComplete(float dialIn)
	{
		GameState.CurrentVehicle.dialIn = dialIn;
		GameState.CurrentVehicle.Save();
		photonView.RPC("ReceiveDialIn", PhotonTargets.Others, dialIn);
		UIController.Instance.ShowScreen("Race");
	}

	public void HaveNetworkCar()
	{
		hadNetworkedCar = true;
	}

	public void SendRPM(int rpm)
	{
		photonView.RPC("ReceiveRPM", PhotonTargets.Others, rpm);
	}

	public void SendBurnoutState(int state)
	{
		photonView.RPC("ReceiveBurnoutState", PhotonTargets.Others, state);
	}

	void ReceiveDialIn(float dialIn)
	{
		GameState.currentRace.opponentDialIn = dialIn;
	}

	void ReceiveRPM(int rpm)
	{
		if (networkCar != null)
		{
			networkCar.SetRPM(rpm);
		}
	}

	void ReceiveBurnoutState(int state)
	{
		if (networkCar != null)
		{
			networkCar.SetBurnout(state);
		}
	}
}
