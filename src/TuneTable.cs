using UnityEngine;

/// <summary>
/// A car's tune: gear ratios, launch and rev limits, tires, fuel and timing, and rear suspension.
/// Saved as its values joined by "|".
/// </summary>
public class TuneTable
{
	public float firstRatio;
	public float secondRatio;
	public float thirdRatio;
	public float fourthRatio;
	public float fifthRatio;
	public float sixthRatio;
	public float rearRatio;
	public int launchRPM;
	public float maxRPM;
	public float tirePSI;
	public int fuelRate;
	public int ignitionTiming;
	public float rearRebound;
	public float rearCompression;
	public float rearTravel;
	public float rearStiffness;
	public int shiftLight;
	public float wheelieBarHeight;

	public TuneTable()
	{
	}

	/// <summary>
	/// Reads a Serialized string; an empty one gives the stock tune.
	/// </summary>
	public TuneTable(string serialized)
	{
		if (serialized == string.Empty)
		{
			LoadDefaults();
			return;
		}
		string[] v = serialized.Split('|');
		firstRatio = float.Parse(v[0]);
		secondRatio = float.Parse(v[1]);
		thirdRatio = float.Parse(v[2]);
		fourthRatio = float.Parse(v[3]);
		fifthRatio = float.Parse(v[4]);
		sixthRatio = float.Parse(v[5]);
		rearRatio = float.Parse(v[6]);
		launchRPM = int.Parse(v[7]);
		maxRPM = float.Parse(v[8]);
		tirePSI = float.Parse(v[9]);
		fuelRate = int.Parse(v[10]);
		ignitionTiming = int.Parse(v[11]);
		rearRebound = float.Parse(v[12]);
		rearCompression = float.Parse(v[13]);
		rearTravel = float.Parse(v[14]);
		rearStiffness = float.Parse(v[15]);
		shiftLight = int.Parse(v[16]);
		wheelieBarHeight = float.Parse(v[17]);
	}

	public string Serialized
	{
		get
		{
			return firstRatio + "|" + secondRatio + "|" + thirdRatio + "|" + fourthRatio + "|" + fifthRatio + "|" + sixthRatio + "|" +
				rearRatio + "|" + launchRPM + "|" + maxRPM + "|" + tirePSI + "|" + fuelRate + "|" + ignitionTiming + "|" +
				rearRebound + "|" + rearCompression + "|" + rearTravel + "|" + rearStiffness + "|" + shiftLight + "|" + wheelieBarHeight;
		}
	}

	/// <summary>
	/// The stock tune. Fuel rate and timing stay 0, which Vehicle.FuelTunePercentage reads as
	/// untouched.
	/// </summary>
	public void LoadDefaults()
	{
		firstRatio = 2.66f;
		secondRatio = 1.78f;
		thirdRatio = 1.3f;
		fourthRatio = 1.0f;
		fifthRatio = 0.74f;
		sixthRatio = 0.5f;
		rearRatio = 3.73f;
		launchRPM = 4500;
		maxRPM = 7500f;
		tirePSI = 28f;
		fuelRate = 0;
		ignitionTiming = 0;
		rearRebound = 5f;
		rearCompression = 5f;
		rearTravel = 4f;
		rearStiffness = 5f;
		shiftLight = 7000;
		wheelieBarHeight = 2f;
	}

	/// <summary>
	/// The stock tune set up for the car's power: more power launches lower, on a taller rear gear
	/// and softer tires and springs, so it hooks.
	/// </summary>
	public static TuneTable GetTune(float totalPower)
	{
		TuneTable tune = new TuneTable();
		tune.LoadDefaults();
		if (totalPower > 1000)
		{
			tune.rearRatio = 3.25f;
			tune.launchRPM = 3500;
			tune.tirePSI = 12f;
			tune.rearStiffness = 3f;
		}
		else if (totalPower > 600)
		{
			tune.rearRatio = 3.55f;
			tune.launchRPM = 4000;
			tune.tirePSI = 20f;
			tune.rearStiffness = 4f;
		}
		return tune;
	}
}
