/*
 * Exercises Vehicle data. It covers grouped part swaps, compounding totals, save and reload, how
 * fuel tune percentage responds to tune values, the order of the serialized style text, and power
 * adders on cars other than the current one. Each test begins with Play.FreshGame and works on
 * GameState.CurrentVehicle or on a car fetched by resource name.
 */
using UnityEngine;
using Xunit;

public class VehicleTests
{
	static int Id(string name)
	{
		return Modification.GetByName(name).id;
	}

	[Fact]
	public void InstallingAGroupedPartTakesTheGroupsOtherPartOff()
	{
		Play.FreshGame();
		Vehicle car = GameState.CurrentVehicle;
		car.InstallModifications(new int[] { Id("Stage 1 Blower"), Id("Ported Intake") });
		// Installing the turbo takes the blower off but leaves it owned (HasModification stays
		// true). Ported Intake is not displaced by the turbo.
		car.InstallModifications(new int[] { Id("Stage 2 Turbo") });

		Assert.False(car.HasModificationInstalled("Stage 1 Blower"));
		Assert.True(car.HasModification(Id("Stage 1 Blower")));
		Assert.True(car.HasModificationInstalled("Stage 2 Turbo"));
		Assert.True(car.HasModificationInstalled("Ported Intake"));
		Assert.Equal("Turbo", car.PowerAdder);
	}

	[Fact]
	public void TotalsCompoundAndKeepToTheirCaps()
	{
		Play.FreshGame();
		Vehicle car = GameState.CurrentVehicle;
		car.InstallModifications(new int[] { Id("Street Ported Heads"), Id("Street Grind Cam") });
		// Multipliers compound on the 350 base: 350 × 1.10 = 385, then × 1.08 = 415.8.
		Assert.Equal(350f * 1.10f * 1.08f, car.TotalPower, 2);

		car.InstallModifications(new int[] { Id("Race Big Block"), Id("Custom Race Heads"), Id("Race Valvetrain"), Id("Stripped Interior"), Id("Lexan Windows"), Id("Tube chassis"), Id("Four-Link"), Id("Full Slicks") });
		Assert.Equal(96f, car.TotalStrength);
		Assert.Equal(8880f, car.MaxRevs(), 1);
		// Weight compounds the same way: 1200 × 0.95 × 0.95 × 0.94 ≈ 1018.02.
		Assert.Equal(1200f * 0.95f * 0.95f * 0.94f, car.TotalWeight, 2);
		Assert.Equal(5f, car.TotalGrip);
		// TotalPowerExcluded leaves the named part's factor out of the product: 350 × 1.15 × 1.30
		// × 1.10 ≈ 575.58, with no 1.08 for the cam.
		Assert.Equal(350f * 1.15f * 1.30f * 1.10f, car.TotalPowerExcluded(Id("Street Grind Cam")), 2);
	}

	[Fact]
	public void SaveAndReloadKeepsTheCarAndDerivesItsParts()
	{
		Play.FreshGame();
		Vehicle car = GameState.CurrentVehicle;
		car.color = new Color(0.25f, 0.5f, 0.75f);
		car.dialIn = 9.5f;
		car.tune = TuneTable.GetTune(1200f);
		car.InstallModifications(new int[] { Id("Full Slicks"), Id("Race Big Block"), Id("Two Stage Nitrous"), Id("Wheelie Bar"), Id("Cowl Hood"), Id("Wheel 3") });

		// Reload builds new instances, so the reloaded car must differ from the old one. Its
		// tires, block, flags, stage, hood and wheelset are expected to come back from the saved
		// part list.
		Play.Reload(typeof(Vehicle));
		Vehicle reloaded = Vehicle.GetByResourceName("backwoods");

		Assert.NotSame(car, reloaded);
		Assert.Equal(car.modifications, reloaded.modifications);
		Assert.Equal(0.75f, reloaded.color.b);
		Assert.Equal(9.5f, reloaded.dialIn);
		Assert.Equal(car.tune.Serialized, reloaded.tune.Serialized);
		Assert.Equal("Full Slicks", reloaded.tires);
		Assert.Equal("Big Block", reloaded.block);
		Assert.True(reloaded.hasNitrous);
		Assert.False(reloaded.hasBlower);
		Assert.True(reloaded.hasWheelieBar);
		Assert.Equal(3, reloaded.powerAdderStage);
		Assert.Equal("Cowl", reloaded.HoodName);
		// Wheel 3 is expected to report wheelset "4".
		Assert.Equal("4", reloaded.WheelsetID);
	}

	[Fact]
	public void AnUntouchedTuneIsAHundredPercentAndTheHiddenTargetsAddTen()
	{
		Play.FreshGame();
		Vehicle car = GameState.CurrentVehicle;
		// An untouched tune reads 100% and leaves power at the 350 base. Hitting both optimal
		// values gives 110%, and tripling them drops it to 90%.
		Assert.Equal(100f, car.FuelTunePercentage());
		Assert.Equal(350f, car.TotalPowerTuned);

		car.tune.fuelRate = car.OptimalFuelRate();
		car.tune.ignitionTiming = car.OptimalTiming();
		Assert.Equal(110f, car.FuelTunePercentage());

		car.tune.fuelRate = car.OptimalFuelRate() * 3;
		car.tune.ignitionTiming = car.OptimalTiming() * 3;
		Assert.Equal(90f, car.FuelTunePercentage());
	}

	[Fact]
	public void SerializedStyleTextHoldsTheLookInOrder()
	{
		Play.FreshGame();
		Vehicle car = GameState.CurrentVehicle;
		car.color = new Color(1f, 0f, 0.5f);
		car.InstallModifications(new int[] { Id("Stage 2 Blower"), Id("Drag Spoiler"), Id("Zoomies") });

		// Fields are joined by '|' with the colour first as comma-separated components. The two
		// empty fields between Blown and Drag must stay in place.
		Assert.Equal("1,0,0.5|True|False|False|False|Street Tires|Blown||" + "|Drag|True|False|1", car.Serialized());
		Assert.Equal("Blown Small Block on Street Tires", car.FullComboString());
	}

	[Fact]
	public void ACarThatIsNotCurrentReportsItsOwnPowerAdder()
	{
		Play.FreshGame();
		Vehicle other = Vehicle.GetByResourceName("Bite");
		other.InstallModifications(new int[] { Id("Stage 1 Blower") });
		Assert.NotSame(other, GameState.CurrentVehicle);
		Assert.Equal("Blown", other.PowerAdder);
		// A car that is not current reports its own blower and combo type 2, while the current car
		// stays naturally aspirated.
		Assert.Equal(2, other.ComboType());
		Assert.Equal("Naturally Aspirated", GameState.CurrentVehicle.PowerAdder);
	}
}
