/*
 * Drives the dyno room through its buttons and frames. Each run spends one of the five runs a
 * fresh game starts with and forces full throttle. The results appear only after the rpm has
 * passed the limit and a further delay. The graph keeps the previous run beside the current one.
 * Buying runs charges gold at member prices when the player is a member. With no runs left and too
 * little gold, the buy button sends the player to BuyCoins.
 */
using UnityEngine;
using Xunit;

public class DynoRoomTests
{
	static void Run(DynoRoomScreen dyno)
	{
		Play.Press("Dyno", "RunNow");
		dyno.vehicle.GetComponent<Drivetrain>().rpm = 12000f;
		// The 160 frames cover both waits the first test measures: 100 until the throttle is
		// released and 60 more until the results show.
		Play.Frames(160);
	}

	[Fact]
	public void ARunPastTheLimitShowsItsResultsAfterTheDelay()
	{
		Play.FreshGame();
		DynoRoomScreen dyno = Play.Open<DynoRoomScreen>("Dyno");
		Play.Press("Dyno", "RunNow");
		// Pressing RunNow spends a run straight away, taking the fresh balance from 5 to 4.
		Assert.Equal(4, GameState.DynoBalance);
		AxisCarController controller = dyno.vehicle.GetComponent<AxisCarController>();
		Assert.True(controller.fullThrottleOverride);

		dyno.vehicle.GetComponent<Drivetrain>().rpm = 12000f;
		Play.Frames(100);
		Assert.False(controller.fullThrottleOverride);
		Assert.False(dyno.results.activeSelf);

		Play.Frames(60);
		Assert.True(dyno.results.activeSelf);
		Assert.False(dyno.dynoRoom.activeSelf);
		Assert.Equal("You have 4 runs left.", dyno.runsLeft.text);
		Assert.InRange(int.Parse(dyno.maxHP.text), 365, 370);
		Assert.InRange(int.Parse(dyno.maxTQ.text), 300, 306);
		Assert.InRange(int.Parse(dyno.avgHP.text), 257, 261);
		Assert.Equal(17, dyno.dynometer.horsepower.pointValues.Count);
		Assert.Equal(7, dyno.dynometer.graph.xAxis.AxisNumTicks);
	}

	[Fact]
	public void TheGraphShowsThePreviousRunBesideThisOne()
	{
		Play.FreshGame();
		DynoRoomScreen dyno = Play.Open<DynoRoomScreen>("Dyno");
		Run(dyno);
		WMG_List<Vector2> first = dyno.dynometer.horsepower.pointValues;
		// After a single run, the previous-run series holds the same points as the current one.
		Assert.Equal(first, dyno.dynometer.previousHorsepower.pointValues);

		Play.Press("UI", "ShowScreen", "Tune");
		Play.Open<DynoRoomScreen>("Dyno");
		// Leaving for Tune and reopening the dyno gives a second run. The previous series must
		// still hold the first run's points, and the balance drops to 3.
		Run(dyno);
		Assert.NotEqual(first, dyno.dynometer.horsepower.pointValues);
		Assert.Equal(first, dyno.dynometer.previousHorsepower.pointValues);
		Assert.Equal("You have 3 runs left.", dyno.runsLeft.text);
	}

	[Fact]
	public void MembersBuyRunsAtMemberPrices()
	{
		Play.FreshGame();
		GameState.IsMember = true;
		GameState.AddGold(160);
		DynoRoomScreen dyno = Play.Open<DynoRoomScreen>("Dyno");
		// The member price of 160 is 0.8 times a listed 200.
		Assert.Equal("160 Gold", dyno.option2Cost.text);

		Play.Press("Dyno", "BuyOption2");
		Assert.Equal(0, GameState.Gold);
		Assert.Equal(60, GameState.DynoBalance);
		Assert.Equal("Runs added! Thanks!", Play.Message);
	}

	[Fact]
	public void WithNoRunsAndTooLittleGoldTheBuyButtonOpensBuyCoins()
	{
		Play.FreshGame();
		for (int i = 0; i < 5; i++)
			GameState.SpendDyno();
		DynoRoomScreen dyno = Play.Open<DynoRoomScreen>("Dyno");
		Assert.False(dyno.startButton.activeSelf);
		Assert.True(dyno.buyRunsScreen.activeSelf);
		Assert.Equal("100 Gold", dyno.option1Cost.text);

		// With the balance at 0, RunNow spends nothing.
		Play.Press("Dyno", "RunNow");
		Assert.Equal(0, GameState.DynoBalance);
		Play.Press("Dyno", "BuyOption1");
		Assert.True(Scene.Find("BuyCoins").activeSelf);
		Assert.False(dyno.gameObject.activeSelf);
		Assert.Equal("You don't have enough gold. You can purchase some here.", Play.Message);
	}
}
