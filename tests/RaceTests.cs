/*
 * Runs a career race from the dial-in screen to the finish, for both the player and the computer
 * car, by moving cars along z and holding or tapping colliders. StartRace clears the game, makes a
 * race current and presses Done on DialIn. This leaves RaceTiming with the player in cars[0] and
 * the computer in cars[1]. Burnout, staging, the tree and the computer's actions advance with
 * frames, so the checks depend on the frame counts used.
 */
using UnityEngine;
using Xunit;

public class RaceTests
{
	static RaceTiming StartRace(bool tutorial, TreeType treeType)
	{
		Play.FreshGame();
		Race race = new Race(RaceType.CAREER);
		race.isTutorial = tutorial;
		race.treeType = treeType;
		GameState.currentRace = race;
		Play.Press("UI", "ShowScreen", "DialIn");
		Play.Press("DialIn", "Done");
		return RaceTiming.Instance;
	}

	/// <summary>
	/// Sets only z, keeping the lane's x and the height, then runs a frame so the new place takes
	/// effect.
	/// </summary>
	static void Move(MobileCarControllerProxy car, float z)
	{
		Vector3 at = car.transform.position;
		car.transform.position = new Vector3(at.x, at.y, z);
		Engine.Frame(Scene.FRAME_TIME);
	}

	static void Tap(string collider)
	{
		// A hold and then a release, two frames in all.
		Play.Hold(collider);
		Play.Release();
	}

	/// <summary>
	/// Both cars on the stage beam; the player's burnout done first.
	/// </summary>
	static void StageBoth(RaceTiming timing)
	{
		// 165 frames of burnout bring the tire temperature to about 50, after which the car can
		// stage.
		Play.Hold("Shift");
		Play.Frames(165);
		Play.Release();
		// At z 0 the car is pre-staged and braked. Tapping Shift releases the brake so it can roll
		// to 0.5, where it is staged.
		Move(timing.cars[0], 0f);
		Tap("Shift");
		Move(timing.cars[0], 0.5f);
		Move(timing.cars[1], 0.5f);
	}

	static void Launch()
	{
		Play.Hold("LaunchControl");
		// 80 frames of launch control, after which the player has launched.
		Play.Frames(80);
		Play.Release();
	}

	[Fact]
	public void ThePlayerBurnsOutStagesLaunchesShiftsBrakesAndFinishes()
	{
		RaceTiming timing = StartRace(true, TreeType.FULL);
		MobileCarControllerProxy player = timing.cars[0];
		AxisCarController controller = player.GetComponent<AxisCarController>();
		Drivetrain drivetrain = player.GetComponent<Drivetrain>();
		Assert.False(player.isAI);
		Assert.True(timing.cars[1].isAI);
		// The player starts at x -2, five units behind z 0.
		Assert.Equal(new Vector3(-2f, 0f, -5f), player.transform.position);
		Assert.Equal("Burnout", UIController.Instance.shiftLabel.text);
		Assert.False(UIController.Instance.brakeButton.activeSelf);

		Play.Hold("Shift");
		Assert.True(player.smokeLeft.isPlaying);
		Play.Frames(165);
		Assert.InRange(UIController.Instance.tireTemp.value, 49f, 51f);
		Play.Release();
		Assert.False(player.smokeLeft.isPlaying);
		Assert.Equal("Stage", UIController.Instance.shiftLabel.text);
		Assert.Equal("Tires are hot. Now roll up to the beams.", Play.Message);

		Move(player, 0f);
		Assert.Contains("pre-staged", Play.Message);
		Assert.True(controller.brakeOverride);
		Tap("Shift");
		Assert.False(controller.brakeOverride);
		Move(player, 0.5f);
		Assert.Equal("Shift", UIController.Instance.shiftLabel.text);
		Assert.Contains("You are staged", Play.Message);

		Move(timing.cars[1], 0.5f);
		Play.Hold("LaunchControl");
		// While held, launch control caps maxRPM at the car's launchRPM; release restores 7,500
		// and applies full throttle.
		Assert.Equal(player.launchRPM, drivetrain.maxRPM);
		Play.Frames(80);
		Play.Release();
		Assert.True(controller.fullThrottleOverride);
		Assert.False(controller.clutchDisengaged);
		Assert.Equal(7500f, drivetrain.maxRPM);
		Assert.True(UIController.Instance.brakeButton.activeSelf);
		Assert.Contains("Go!", Play.Message);

		// After launch, one tap of Shift gives third gear.
		Tap("Shift");
		Assert.Equal(3, drivetrain.gear);
		// Holding Brake swaps full throttle for the brake until release.
		Play.Hold("Brake");
		Assert.True(controller.brakeOverride);
		Assert.False(controller.fullThrottleOverride);
		Play.Release();
		Assert.True(controller.fullThrottleOverride);

		// At z 403 the run is complete, but the race ends only once both cars have run.
		Move(player, 403f);
		Assert.True(timing.runComplete[0]);
		Assert.False(timing.raceOver);
		Move(timing.cars[1], 403f);
		Assert.True(timing.raceOver);
		Assert.Matches("^Your time: [0-9.]+ s. You win!$", Play.Message);
		Assert.True(controller.brakeOverride);
	}

	[Fact]
	public void LeavingTheStageBeamBeforeGreenDisqualifies()
	{
		RaceTiming timing = StartRace(false, TreeType.FULL);
		StageBoth(timing);
		// Leaving the stage beam at z 2 before green disqualifies only that car and brakes it.
		Move(timing.cars[0], 2f);
		Assert.True(timing.disqualified[0]);
		Assert.True(timing.cars[0].GetComponent<AxisCarController>().brakeOverride);
		Assert.False(timing.disqualified[1]);

		Play.Frames(80);
		Move(timing.cars[1], 403f);
		Assert.True(timing.raceOver);
		Assert.Equal("Red light! You left before the green. You lose.", Play.Message);
	}

	[Fact]
	public void TheComputerBurnsOutStagesLaunchesAfterGreenAndShifts()
	{
		RaceTiming timing = StartRace(false, TreeType.FULL);
		MobileCarControllerProxy computer = timing.cars[1];
		AxisCarController controller = computer.GetComponent<AxisCarController>();
		Drivetrain drivetrain = computer.GetComponent<Drivetrain>();
		// The computer's burnout is running by frame 110 and over by frame 360.
		Play.Frames(110);
		Assert.True(computer.smokeLeft.isPlaying);
		Play.Frames(250);
		Assert.False(computer.smokeLeft.isPlaying);

		Move(computer, 0f);
		Assert.True(controller.brakeOverride);
		// The computer waits 205 frames at pre-stage before releasing its brake.
		Play.Frames(205);
		Assert.False(controller.brakeOverride);
		Move(computer, 0.5f);
		Assert.Equal(computer.launchRPM, drivetrain.maxRPM);

		Move(timing.cars[0], 0.5f);
		// On the full tree the computer has not launched 120 frames after both cars stage, and has
		// by 140, in second gear.
		Play.Frames(120);
		Assert.False(controller.fullThrottleOverride);
		Play.Frames(20);
		Assert.True(controller.fullThrottleOverride);
		Assert.Equal(2, drivetrain.gear);

		// At 8,000 rpm the computer shifts up once, and the next frame still shows third.
		drivetrain.rpm = 8000f;
		Play.Frames(1);
		Assert.Equal(3, drivetrain.gear);
		Play.Frames(1);
		Assert.Equal(3, drivetrain.gear);
	}

	[Fact]
	public void EachCarListensToTheRaceOnce()
	{
		RaceTiming timing = StartRace(false, TreeType.FULL);
		// Each of these private events must hold exactly two handlers, one per car; a repeated
		// subscription would make it fire twice.
		foreach (string name in new string[] { "Reset", "Staged", "DQ", "GreenLightExpected" })
		{
			System.Delegate handlers = (System.Delegate)typeof(RaceTiming).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(timing);
			Assert.Equal(2, handlers.GetInvocationList().Length);
		}
	}

	[Fact]
	public void AProTreeTurnsGreenSooner()
	{
		RaceTiming timing = StartRace(false, TreeType.PRO);
		StageBoth(timing);
		// Only 25 frames after staging, the pro tree is already green, so leaving the beam is no
		// foul.
		Play.Frames(25);
		Move(timing.cars[0], 2f);
		Assert.False(timing.disqualified[0]);
	}

	[Fact]
	public void HoldingPastTheRevLimitBlowsTheEngine()
	{
		RaceTiming timing = StartRace(false, TreeType.FULL);
		StageBoth(timing);
		Launch();
		AxisCarController controller = timing.cars[0].GetComponent<AxisCarController>();
		// At 9,000 rpm the engine lasts 25 frames and blows within 35. Full throttle is then cut
		// and Brake no longer applies the brake.
		timing.cars[0].GetComponent<Drivetrain>().rpm = 9000f;
		Play.Frames(25);
		Assert.False(timing.cars[0].blewUp);
		Play.Frames(10);
		Assert.True(timing.cars[0].blewUp);
		Assert.Equal("You held it past the rev limit and blew up your engine!", Play.Message);
		Assert.True(timing.cars[0].smokeBlowup.isPlaying);
		Assert.False(controller.fullThrottleOverride);

		Play.Hold("Brake");
		Assert.False(controller.brakeOverride);
	}
}
