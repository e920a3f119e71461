/*
 * Checks the tune screen: blocks that cover the sliders of parts not installed, and buying those
 * parts or a custom tune, which opens BuyCoins when money is short. It also covers saving and
 * loading the slider tune, the two-tap clear, the help page and slider steps. The tests read the
 * saved tune both through GameState.CurrentVehicle and through the Backwoods vehicle.
 */
using UnityEngine;
using Xunit;

public class TuneScreenTests
{
	[Fact]
	public void BlocksCoverWhatTheCarHasNotInstalled()
	{
		Play.FreshGame();
		TuneScreen tune = Play.Open<TuneScreen>("Tune");
		Assert.True(tune.transmissionBlock.activeSelf);
		Assert.True(tune.suspensionBlock.activeSelf);
		Assert.True(tune.launchBlock.activeSelf);
		Assert.True(tune.fuelBlock.activeSelf);
		Assert.True(tune.screens[0].activeSelf);
		Assert.False(tune.screens[1].activeSelf);
		// On a fresh save a custom tune costs $5,000 or 50 gold.
		Assert.Equal("$5,000", tune.customeTuneCashCost.text);
		Assert.Equal("50", tune.customeTuneGoldCost.text);

		GameState.CurrentVehicle.InstallModifications(new int[] { Modification.GetByName("Adjustable Transmission").id });
		// Opening another screen and then Tune again is what refreshes the blocks.
		Play.Press("UI", "ShowScreen", "Dyno");
		Play.Open<TuneScreen>("Tune");
		Assert.False(tune.transmissionBlock.activeSelf);
		Assert.True(tune.suspensionBlock.activeSelf);
	}

	[Fact]
	public void BuyingAPartPaysAndUncoversItsSliders()
	{
		Play.FreshGame();
		TuneScreen tune = Play.Open<TuneScreen>("Tune");
		// The launch part costs 2,000 of the 21,000 and uncovers both the launch and fuel sliders.
		Play.Press("Tune", "BuyLaunch");
		Assert.Equal(19000, GameState.Cash);
		Assert.True(GameState.CurrentVehicle.HasModificationInstalled("Adjustable Computer"));
		Assert.False(tune.launchBlock.activeSelf);
		Assert.False(tune.fuelBlock.activeSelf);
		Assert.True(tune.transmissionBlock.activeSelf);
	}

	[Fact]
	public void TooLittleMoneyOpensBuyCoins()
	{
		Play.FreshGame();
		// 1,000 cash is short of both the transmission and the tune, so each press opens BuyCoins
		// and takes nothing.
		GameState.AddCash(-20000);
		TuneScreen tune = Play.Open<TuneScreen>("Tune");
		Play.Press("Tune", "BuyTransmission");
		Assert.True(Scene.Find("BuyCoins").activeSelf);
		Assert.Equal(1000, GameState.Cash);
		Assert.False(GameState.CurrentVehicle.HasModification(Modification.GetByName("Adjustable Transmission").id));

		Play.Open<TuneScreen>("Tune");
		Play.Press("Tune", "BuyTune");
		Assert.True(Scene.Find("BuyCoins").activeSelf);
		Assert.Equal(1000, GameState.Cash);
	}

	[Fact]
	public void ATuneSavedFromTheSlidersLoadsBack()
	{
		Play.FreshGame();
		TuneScreen tune = Play.Open<TuneScreen>("Tune");
		Play.Press("Tune", "LoadTune");
		// The stock tune loads a first ratio of 2.66.
		Assert.Equal(2.66f, tune.firstRatio.Value, 3);

		tune.fuelRate.Value = 12.5f;
		tune.launchRPM.Value = 4520.6f;
		tune.tirePSI.Value = 12f;
		tune.firstRatio.Value = 3.1f;
		// Saving rounds some values: fuel 12.5 is stored as 13 and launch 4520.6 as 4521, while
		// tire pressure and the first ratio keep their values.
		Play.Press("Tune", "SaveTune");
		tune.fuelRate.Value = 0f;
		tune.firstRatio.Value = 1f;

		Play.Press("Tune", "LoadTune");
		Assert.Equal(13f, tune.fuelRate.Value, 3);
		Assert.Equal("13.00", tune.fuelRate.valueLabel.text);
		Assert.Equal(3.1f, tune.firstRatio.Value, 3);
		TuneTable saved = Vehicle.GetByResourceName("Backwoods").tune;
		Assert.Equal(13, saved.fuelRate);
		Assert.Equal(4521, saved.launchRPM);
		Assert.Equal(12f, saved.tirePSI, 3);
	}

	[Fact]
	public void ClearingTheTuneNeedsTwoTaps()
	{
		Play.FreshGame();
		TuneScreen tune = Play.Open<TuneScreen>("Tune");
		tune.tirePSI.Value = 12f;
		Play.Press("Tune", "SaveTune");

		// The first tap only asks for confirmation, and the saved 12 psi stays. The second tap
		// resets the tune to a blank TuneTable, whose tire pressure shows as 28.
		Play.Press("Tune", "ClearTune");
		Assert.Equal("Tap again to confirm.", tune.clearTuneLabel.text);
		Assert.Equal(12f, GameState.CurrentVehicle.tune.tirePSI, 3);

		Play.Press("Tune", "ClearTune");
		Assert.Equal("Stock Tune", tune.clearTuneLabel.text);
		Assert.Equal(new TuneTable(string.Empty).Serialized, Vehicle.GetByResourceName("Backwoods").tune.Serialized);
		Assert.Equal(28f, tune.tirePSI.Value, 3);
		Assert.Equal("Tune reverted to stock!", Play.Message);
	}

	[Fact]
	public void BuyingATuneChargesMembersLessAndAppliesTheTuneForThePower()
	{
		Play.FreshGame();
		// With membership and these parts, the tune costs $4,000. Buying it takes 4,000 of 21,000
		// and applies TuneTable.GetTune for the car's total power, giving a launch rpm of 3,500.
		GameState.IsMember = true;
		Vehicle car = GameState.CurrentVehicle;
		car.InstallModifications(new int[] { Modification.GetByName("Stage 4 Turbo").id, Modification.GetByName("Race Big Block").id, Modification.GetByName("Custom Race Heads").id, Modification.GetByName("Custom Tuned Headers").id, Modification.GetByName("Custom Grind Cam").id });
		TuneScreen tune = Play.Open<TuneScreen>("Tune");
		Assert.Equal("$4,000", tune.customeTuneCashCost.text);

		Play.Press("Tune", "BuyTune");
		Assert.Equal(17000, GameState.Cash);
		Assert.Equal(TuneTable.GetTune(car.TotalPower).Serialized, Vehicle.GetByResourceName("Backwoods").tune.Serialized);
		Assert.Equal(3500f, tune.launchRPM.Value, 1);
		Assert.Equal("Tune has been applied. Good luck!", Play.Message);
	}

	[Fact]
	public void HelpShowsTheMechanicBlockUntilAllThreeAdjustablePartsAreOwned()
	{
		Play.FreshGame();
		TuneScreen tune = Play.Open<TuneScreen>("Tune");
		Play.Press("Tune", "ShowScreen", "Help");
		Assert.True(tune.screens[1].activeSelf);
		Assert.False(tune.screens[0].activeSelf);
		Assert.True(tune.mechanicBlock.activeSelf);

		// The mechanic block stays on Help until the transmission, suspension and launch parts are
		// all bought, each paid from the starting cash.
		Play.Press("Tune", "BuyTransmission");
		Play.Press("Tune", "BuySuspension");
		Play.Press("Tune", "ShowScreen", "Help");
		Assert.True(tune.mechanicBlock.activeSelf);
		Play.Press("Tune", "BuyLaunch");
		Play.Press("Tune", "ShowScreen", "Help");
		Assert.False(tune.mechanicBlock.activeSelf);
	}

	[Fact]
	public void SliderStepsMoveByTheStepWithinTheRange()
	{
		Play.FreshGame();
		TuningSlider fuel = Play.Open<TuneScreen>("Tune").fuelRate;
		// Steps are 1: Increase from 0 gives 1, two Decreases reach -1, and Increase at 19 stays
		// at 19.
		fuel.Value = 0f;
		Play.Press("fuelRate", "Increase");
		Assert.Equal(1f, fuel.Value, 3);
		Assert.Equal("1.00", fuel.valueLabel.text);
		Play.Press("fuelRate", "Decrease");
		Play.Press("fuelRate", "Decrease");
		Assert.Equal(-1f, fuel.Value, 3);
		fuel.Value = 19f;
		Play.Press("fuelRate", "Increase");
		Assert.Equal(19f, fuel.Value, 3);
	}
}
