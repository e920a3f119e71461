using UnityEngine;

/// <summary>
/// What a car looks like: wheels, hood, spoiler, exhausts, wheelie bar and paint.
/// </summary>
public class Style
{
	public string Wheels;
	public string Hood;
	public string Spoiler;
	public bool HasSupercharger;
	public bool HasZoomies;
	public bool HasSideExit;
	public bool HasWheelieBar;
	public Color Color;

	/// <summary>
	/// The car's saved look, with the matte paint and black wheels set on the script that shows it.
	/// </summary>
	public static Style Translate(ApplyVehicleStyle script, Vehicle vehicle)
	{
		Style style = new Style();
		style.Wheels = vehicle.WheelsetID;
		style.Hood = vehicle.HoodName;
		style.Spoiler = vehicle.SpoilerName;
		style.HasSupercharger = vehicle.hasBlower;
		style.HasZoomies = vehicle.hasZoomies;
		style.HasSideExit = vehicle.hasSideExit;
		style.HasWheelieBar = vehicle.hasWheelieBar;
		style.Color = vehicle.color;
		script.isMatte = vehicle.HasModificationInstalled("Matte Paint");
		script.isBlackWheels = vehicle.HasModificationInstalled("Black Wheels");
		return style;
	}
}
