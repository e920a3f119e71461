/*
 * Checks that the race dashboard follows the player's car, cars[0], and not a computer car. The
 * computer car is set to a higher rpm, yet after one frame the tachometer value, needle angle,
 * gear, speed and shift light all match the player's drivetrain. Dropping the player to 3000 rpm
 * turns the shift light off.
 */
using UnityEngine;
using Xunit;

public class DashboardTests
{
	[Fact]
	public void GaugesFollowThePlayersDrivetrainAndNotTheComputers()
	{
		Play.FreshGame();
		GameState.currentRace = new Race(RaceType.CAREER);
		Play.Press("UI", "ShowScreen", "Race");
		Drivetrain player = RaceTiming.Instance.cars[0].GetComponent<Drivetrain>();
		Drivetrain computer = RaceTiming.Instance.cars[1].GetComponent<Drivetrain>();

		player.rpm = 7500f;
		// Index 3 of gearRatios is second gear, counted after reverse and neutral, so the readout
		// below shows "2".
		player.gear = 3;
		player.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 20f);
		computer.rpm = 9000f;
		Play.Frames(1);
		Gauge tachometer = UIController.Instance.tachometer;
		Assert.Equal(7500f, tachometer.value);
		Assert.Equal(Quaternion.Euler(0f, 0f, -7500f * tachometer.degreesPerUnit), tachometer.needle.localRotation);
		Assert.Equal("2", UIController.Instance.gear.text);
		Assert.Equal("45", UIController.Instance.speed.text);
		Assert.True(UIController.Instance.shiftLight.activeSelf);

		player.rpm = 3000f;
		Play.Frames(1);
		Assert.Equal(3000f, tachometer.value);
		Assert.False(UIController.Instance.shiftLight.activeSelf);
	}
}
