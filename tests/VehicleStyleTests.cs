/*
 * Checks that the Dyno screen's car model reflects the parts installed on the current vehicle:
 * which hood and spoiler pieces show, which wheel model is used, paint colour and finish, and
 * whether the zoomies, side exit and wheelie bars appear. DynoCar starts a fresh game, paints the
 * car red, installs each named part in its own call, saves, then opens the Dyno screen and returns
 * that screen's vehicle object. Shown reports whether a child at a given path is active.
 */
using UnityEngine;
using Xunit;

public class VehicleStyleTests
{
	static GameObject DynoCar(params string[] parts)
	{
		// FreshGame comes first so parts and colour from an earlier test do not carry into this
		// one.
		Play.FreshGame();
		Vehicle car = GameState.CurrentVehicle;
		car.color = new Color(1f, 0f, 0f);
		foreach (string part in parts)
			car.InstallModifications(new int[] { Modification.GetByName(part).id });
		car.Save();
		Play.Press("UI", "ShowScreen", "Dyno");
		return Play.Screen<DynoRoomScreen>("Dyno").vehicle;
	}

	static bool Shown(GameObject car, string path)
	{
		// Transform.Find returns null for a path that does not exist, so a wrong path throws here
		// and fails the test instead of returning false.
		return car.transform.Find(path).gameObject.activeSelf;
	}

	[Fact]
	public void InstalledPartsDressTheCar()
	{
		GameObject car = DynoCar("Pro Mod Scoop", "Drag Spoiler", "Wheel 2", "Matte Paint", "Black Wheels", "Zoomies", "Wheelie Bar", "Stage 1 Blower");
		ApplyVehicleStyle style = car.GetComponent<ApplyVehicleStyle>();

		Assert.True(Shown(car, "Car/Hood_Scoop"));
		// With the scoop fitted, the stock hood still shows and the blower's supercharger stays
		// hidden. Compare the second test, where the stock hood shows the supercharger.
		Assert.True(Shown(car, "Car/Hood_Stock"));
		Assert.False(Shown(car, "Car/Hood_Cowl"));
		Assert.False(Shown(car, "Car/Hood_Supercharger"));
		Assert.True(Shown(car, "Car/Spoiler_Drag"));
		Assert.False(Shown(car, "Car/Spoiler_Stock"));
		// Hood pieces take the body colour, which is red from DynoCar.
		Assert.Equal(new Color(1f, 0f, 0f), car.transform.Find("Car/Hood_Scoop").GetComponent<Renderer>().materials[0].color);

		Transform holder = car.transform.Find("wheelRR");
		// Wheel 2 puts a model named "03Whl Drag RR" first under the holder, and the Wheel
		// component's model must point at that same object.
		Assert.Equal("03Whl Drag RR", holder.GetChild(0).name);
		Assert.Same(holder.GetChild(0).gameObject, holder.GetComponent<Wheel>().model);
		Assert.Equal(new Color(0f, 0f, 0f), holder.GetChild(0).GetComponent<Renderer>().materials[0].color);

		Assert.Equal(new Color(1f, 0f, 0f), style.mainMaterial.color);
		Assert.Same(style.mainMaterial, style.bodyRenderer.materials[0]);
		Assert.True(style.isMatte);
		// Matte paint drives _Reflection to 0, while gloss paint gives 0.2 in the next test.
		Assert.Equal(0f, style.mainMaterial.GetFloat("_Reflection"));
		Assert.True(style.zoomies.activeSelf);
		Assert.False(style.sideExit.activeSelf);
		Assert.True(style.wheelieBars.activeSelf);
	}

	[Fact]
	public void AStockHoodCarriesTheSuperchargerAndGlossPaint()
	{
		GameObject car = DynoCar("Stage 1 Blower", "Side Exit");
		ApplyVehicleStyle style = car.GetComponent<ApplyVehicleStyle>();

		Assert.True(Shown(car, "Car/Hood_Stock"));
		Assert.True(Shown(car, "Car/Hood_Supercharger"));
		Assert.True(Shown(car, "Car/Spoiler_Stock"));
		Assert.False(Shown(car, "Car/Spoiler_Drag"));
		Assert.Equal("Wheel", car.transform.Find("wheelFL").GetChild(0).name);
		Assert.False(style.isBlackWheels);
		Assert.Equal(0.2f, style.mainMaterial.GetFloat("_Reflection"));
		Assert.True(style.sideExit.activeSelf);
		Assert.False(style.zoomies.activeSelf);
		Assert.False(style.wheelieBars.activeSelf);
		Assert.NotNull(style.sideExitFlames[1].GetComponent<ParticleSystemRenderer>().material);
	}
}
