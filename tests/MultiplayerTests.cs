/*
 * Plays both sides of a Photon race in one scene. OpponentCar loads the Backwoods prefab with a
 * fixed view ID, either as the other player's own car or as our copy of it. OpponentManager adds a
 * second MultiplayerManager that stands for the other player's game. JoinHeadsUp starts a fresh
 * game inside a heads-up race, and the tests then check how position, rpm, burnout smoke and
 * dial-in pass between the two sides.
 */
using UnityEngine;
using Xunit;

public class MultiplayerTests
{
	/// <summary>
	/// Both loaded cars share this ID, which is how a state sent by one reaches the other.
	/// </summary>
	const int OPPONENT_CAR_VIEW_ID = 3;

	static MobileCarControllerProxy OpponentCar(bool isMine)
	{
		GameObject car = (GameObject)Resources.Load("Backwoods");
		PhotonView view = car.GetComponent<PhotonView>();
		view.viewID = OPPONENT_CAR_VIEW_ID;
		// True makes this car the sender; false makes it the copy that receives.
		view.isMine = isMine;
		return car.GetComponent<MobileCarControllerProxy>();
	}

	/// <summary>
	/// The opponent's manager, as the other player's game holds it.
	/// </summary>
	static MultiplayerManager OpponentManager()
	{
		MultiplayerManager ours = MultiplayerManager.Instance;
		GameObject other = new GameObject("OpponentMultiplayer");
		// Same view ID as our scene's manager, so calls sent by ours reach this one.
		other.AddComponent<PhotonView>().viewID = Scene.MULTIPLAYER_VIEW_ID;
		MultiplayerManager opponent = other.AddComponent<MultiplayerManager>();
		// Puts our manager back as Instance after the new component is added, so the tests keep
		// using ours.
		MultiplayerManager.Instance = ours;
		return opponent;
	}

	static MultiplayerRace JoinHeadsUp()
	{
		Play.FreshGame();
		MultiplayerRace race = new MultiplayerRace("Rival", 0f, 0, "Blown", "Full Slicks", MultiplayerRaceType.HEADS_UP, string.Empty, TreeType.FULL, 1);
		MultiplayerManager.Instance.JoinRace(race);
		return race;
	}

	[Fact]
	public void TheOpponentsSerializedPositionMovesTheirCarHere()
	{
		JoinHeadsUp();
		MobileCarControllerProxy theirs = OpponentCar(true);
		MobileCarControllerProxy copy = OpponentCar(false);
		// The waiting panel is expected to close once the networked car is found.
		UIController.Instance.waiting.SetActive(true);
		Play.Frames(1);
		Assert.Same(copy, MultiplayerManager.Instance.networkCar);
		Assert.True(MultiplayerManager.Instance.hadNetworkedCar);
		Assert.False(UIController.Instance.waiting.activeSelf);
		// The copy is placed at lane 1's x.
		Assert.Equal(RaceTiming.Instance.lanePositionsX[1], copy.transform.position.x);

		// One metre on from where the copy was placed.
		theirs.transform.localPosition = new Vector3(2f, 0.4f, -72.8639f);
		theirs.photonView.SendSerializedState();
		Play.Frames(30);
		// After 30 frames the copy stands at the sent x and z, with y at 0.55 rather than the sent
		// 0.4, and its rear wheel turns at 15.
		Assert.Equal(new Vector3(2f, 0.55f, -72.8639f), copy.transform.localPosition);
		Assert.Equal(15f, copy.GetComponent<Axles>().rearAxle.leftWheel.angularVelocity, 2);
		Assert.Same(copy, RaceTiming.Instance.cars[1]);
	}

	[Fact]
	public void OurRpmAndBurnoutReachTheOpponentsCopyOfOurCar()
	{
		JoinHeadsUp();
		OpponentCar(false);
		Play.Frames(1);
		MultiplayerManager opponent = OpponentManager();
		MobileCarControllerProxy ourCarThere = OpponentCar(false);
		Play.Frames(1);
		// This is the other game's copy of our car.
		opponent.networkCar = ourCarThere;

		RaceTiming.Instance.cars[0].GetComponent<Drivetrain>().rpm = 7000f;
		Play.Frames(1);
		Assert.Equal(7000f, ourCarThere.GetComponent<Drivetrain>().rpm);
		// At 7,000 rpm the copy also shows flames.
		Assert.True(ourCarThere.flames[0].isPlaying);

		// Holding Shift starts our burnout; the copy's smoke follows it and stops on release.
		Play.Hold("Shift");
		Assert.True(ourCarThere.smokeLeft.isPlaying);
		Play.Release();
		Assert.False(ourCarThere.smokeLeft.isPlaying);
	}

	[Fact]
	public void ADialInReachesTheOpponentsRace()
	{
		Play.FreshGame();
		OpponentManager();
		MultiplayerRace race = new MultiplayerRace("Rival", 0f, 0, "Blown", "Full Slicks", MultiplayerRaceType.BRACKET, string.Empty, TreeType.FULL, 0);
		MultiplayerManager.Instance.JoinRace(race);
		// Joining a bracket race puts us in lane 1.
		Assert.Equal(1, GameState.playerLaneIndex);

		MultiplayerManager.Instance.DialInComplete(10.5f);
		Assert.Equal(10.5f, race.opponentDialIn);
		// Our dial-in reaches the opponent's race and is also set on the Backwoods vehicle, and
		// the race screen opens.
		Assert.Equal(10.5f, Vehicle.GetByResourceName("Backwoods").dialIn);
		Assert.True(Scene.Find("Race").activeSelf);
	}

	[Fact]
	public void AloneNothingArrives()
	{
		// With no second manager or car, no dial-in arrives, no networked car is found, and
		// holding Shift starts no smoke.
		MultiplayerRace race = JoinHeadsUp();
		MultiplayerManager.Instance.DialInComplete(10.5f);
		Assert.Equal(0f, race.opponentDialIn);
		Assert.False(MultiplayerManager.Instance.hadNetworkedCar);
		Play.Hold("Shift");
		Assert.False(RaceTiming.Instance.cars[0].smokeLeft.isPlaying);
	}
}
