/*
 * Builds a simulated dyno run. Calculate scales a fixed 20-point horsepower curve by a multiplier,
 * a power-adder curve, a random factor and a tune percentage. It then derives torque, sets the
 * y-axis ceiling and raises a flag. The next FixedUpdate pushes the current and previous runs into
 * the graph series and keeps the current run as the next "previous". A factorial table built at
 * construction backs Bernstein-basis evaluation of points on a 2D Bezier curve.
 */
using UnityEngine;
using System;

public class Dynometer : MonoBehaviour {
	public WMG_Axis_Graph graph;
	public WMG_Series horsepower;
	public WMG_Series torque;

	public WMG_Series previousHorsepower;
	public WMG_Series previousTorque;

	private WMG_List<Vector2> graphValuesHP = new WMG_List<Vector2>();
	private WMG_List<Vector2> graphValuesTQ = new WMG_List<Vector2>();
	private WMG_List<Vector2> graphValuesPreviousHP;
	private WMG_List<Vector2> graphValuesPreviousTQ;
	private bool showResultsNextFrame;

	public int maxRPM;

	public int smoothPointCount = 50; //sets the total number of points used to draw the function's graph.

	/// <summary>
	/// One value per 500 RPM step; Calculate pairs index j with x = 500 * (j + 1), so the curve
	/// spans 500 to 10000 RPM.
	/// </summary>
	private float[] basePowerCurve = new float[] {
		8.82f, 29.41f, 58.82f, 88.24f, 117.65f, 147.06f, 176.47f, 205.88f, 244.12f, 282.35f, 317.65f, 341.18f, 358.82f, 364.71f, 367.65f, 352.94f, 323.53f, 276.47f, 235.29f, 205.88f
	};
	/// <summary>
	/// The adder curves line up index for index with basePowerCurve and hold boost weights rather
	/// than power; Calculate multiplies the chosen one by 0.06 times powerAdderPercentage.
	/// </summary>
	private float[] superChargedPowerCurve = new float[] {
		0f, 0f, 0f, 0f, 0f, 0f, 0f, 2f, 3f, 6f, 8f, 10f, 12f, 15f, 16.5f, 19f, 24f, 32f, 20f, -10f
	};
	private float[] turboPowerCurve = new float[] {
		0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 5f, 11f, 20f, 30f, 35f, 32f, 20f, 0f
	};
	private float[] nosPowerCurve = new float[] {
		0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 2f, 18f, 19f, 19f, 20f, 23f, 29f, 20f, 0f
	};

	public Dynometer () {
		// Fills FactorialLookup when the object is constructed, so factorial and Bezier2D work
		// before Start runs.
		CreateFactorialTable ();
	}

	void FixedUpdate () {
		// Set by Calculate and consumed here, so the series change on the physics step after a
		// calculation, once per calculation.
		if (showResultsNextFrame) {
			showResultsNextFrame = false;
			
			WMG_List<string> xLabels = new WMG_List<string>();
			// No labels are produced when maxRPM is under 2000; labels step by 1000 while plotted
			// points step by 500.
			for (int i = 2000; i <= maxRPM; i += 1000) {
				xLabels.Add(i.ToString());
			}
			
			graph.xAxis.axisLabels.Clear();
			graph.xAxis.axisLabels = xLabels;
			graph.xAxis.AxisNumTicks = xLabels.Count;
			
			horsepower.pointValues = graphValuesHP;
			torque.pointValues = graphValuesTQ;

			Debug.Log ("Values: " + graphValuesHP.Count);

			// On the first run there is no earlier result, so the previous series mirrors the
			// current one.
			if (graphValuesPreviousHP != null) {
				Debug.Log ("SHOWING PREVIOUS");
				previousHorsepower.pointValues = graphValuesPreviousHP;
				previousTorque.pointValues = graphValuesPreviousTQ;
			} else {
				previousHorsepower.pointValues = graphValuesHP;
				previousTorque.pointValues = graphValuesTQ;
			}

			// These copies become the baseline that the next Calculate checks for axis height and
			// that the next FixedUpdate shows as the previous run.
			graphValuesPreviousHP = CopyList(graphValuesHP);
			graphValuesPreviousTQ = CopyList (graphValuesTQ);
		}
	}

	void ClearAndRefresh () {
		
	}

	void Start () {
	}

	public DynometerResults Calculate (float powerMultiplier, float tunePercentage, int powerAdderType, float powerAdderPercentage, Vector2 range) {
		DynometerResults toReturn = new DynometerResults();
		// Cloned so the base curve is never modified; if powerMultiplier is 0 or negative, the
		// unscaled clone is used with no adder, random or tune factor.
		float[] power = (float[])basePowerCurve.Clone ();
		
		Debug.Log ("PA %: " + powerAdderPercentage);

		if (powerMultiplier > 0) {
			for (int i = 0; i < basePowerCurve.Length; i++) {
				float engineBoost = 0f;
				// Types 1, 2 and 3 pick the supercharger, turbo or nitrous curve; any other value
				// leaves the boost at zero.
				switch (powerAdderType) {
				case 1:
					engineBoost = superChargedPowerCurve[i];
					engineBoost *= .03f * (powerAdderPercentage * 2f);
					break;
				case 2:
					engineBoost = turboPowerCurve[i];
					engineBoost *= .03f * (powerAdderPercentage * 2f);
					break;
				case 3:
					engineBoost = nosPowerCurve[i];
					engineBoost *= .03f * (powerAdderPercentage * 2f);
					break;
				}
				power[i] = basePowerCurve[i] * powerMultiplier;
				// Example at index 15 (8000 RPM) with turbo, multiplier 1 and powerAdderPercentage
				// 1: boost = 30 * 0.06 = 1.8, so 352.94 becomes 352.94 * 2.8 ≈ 988.2 before the
				// random and tune factors.
				power[i] = power[i] + power[i] * engineBoost;
				// random power stuff
				power[i] = power[i] + power[i] * UnityEngine.Random.Range(range.x, range.y);
				// The random step adds a fraction between range.x and range.y; tunePercentage 100
				// leaves the value unchanged.
				power[i] *= (tunePercentage / 100f);
			}
		}

		double[] dataPoints = new double[power.Length*2];
		int j = 0;
		for (int i = 0; i < power.Length*2; i+=2) {
			dataPoints[i] = j * 500 + 500;
			dataPoints[i+1] = power[j];
			j++;
		}
		
		graphValuesHP = new WMG_List<Vector2>();
		float maxHeightForAxis = 0;
		for (int i = 0; i < dataPoints.Length; i+= 2) {
			// The axis ceiling is 10% above the highest power, including the 500 to 1500 RPM
			// points that are not plotted.
			if (dataPoints [i + 1] * 1.1f > maxHeightForAxis) {
				maxHeightForAxis = (float)dataPoints [i + 1] * 1.1f;
			}
			// Only points from 2000 RPM up are plotted: 18 of the 20.
			if (dataPoints [i] > 1500) {
				graphValuesHP.Add (new Vector2 ((float)dataPoints [i], (float)dataPoints [i + 1]));
			}
		}
		
		// check there are any previous graph values and update the maxheightforaxis if the previous was higher
		if (graphValuesPreviousHP != null) {
			if (graphValuesPreviousHP.Count > 0) {
				// That list holds points rather than x/y pairs, so every point is checked.
				for (int i = 0; i < graphValuesPreviousHP.Count; i++) {
					if (graphValuesPreviousHP [i].y * 1.1f > maxHeightForAxis) {
						maxHeightForAxis = graphValuesPreviousHP[i].y * 1.1f;
						// When an earlier run is taller, the ceiling gets an extra 1 on top of its
						// 10% margin.
						maxHeightForAxis += 1;
						Debug.Log ("New max: " + maxHeightForAxis);
					}
				}
			}

		}
		
		graphValuesTQ = new WMG_List<Vector2>();
		
		// convert hp to tq
		for (int i = 0; i < graphValuesHP.Count; i++) {
			// Uses torque = hp * 5252 / rpm; at 5000 RPM, 300 hp gives about 315.1.
			graphValuesTQ.Add (new Vector2 (graphValuesHP [i].x, (graphValuesHP [i].y * 5252f / graphValuesHP [i].x)));
		}

		// The axis is rescaled now, while the series themselves change only on the next
		// FixedUpdate.
		graph.yAxis.AxisMaxValue = maxHeightForAxis;

		// Filled before it is handed over: setting readings works out the torque from them.
		Vector2[] readings = new Vector2[graphValuesHP.Count];
		for (int i = 0; i < graphValuesHP.Count; i++) {
			readings[i] = graphValuesHP[i];
		}
		toReturn.readings = readings;
		showResultsNextFrame = true;
		return toReturn;
	}

	WMG_List<Vector2> CopyList (WMG_List<Vector2> toCopy) {
		WMG_List<Vector2> newList = new WMG_List<Vector2>();
		foreach (Vector2 v2 in toCopy) {
			newList.Add (v2);
		}
		return newList;
	}

	double[] FactorialLookup;
	
	double factorial(int n)
	{
		// Valid only for n from 0 to 32, the table's range.
		return FactorialLookup [n];
	}
	
	void CreateFactorialTable () {
		// Holds 0! through 32! as doubles, since from 21! on the values exceed the 64-bit integer
		// range.
		double[] Fact = new double[33];
		Fact [0] = 1;
		Fact [1] = 1;
		Fact [2] = 2 * Fact[1];
		Fact [3] = 3 * Fact [2];
		Fact [4] = 4 * Fact [3];
		Fact [5] = 5 * Fact [4];
		Fact [6] = 6 * Fact [5];
		Fact [7] = 7 * Fact [6];
		Fact [8] = 8 * Fact [7];
		Fact [9] = 9 * Fact [8];
		Fact [10] = 10 * Fact [9];
		Fact [11] = 11 * Fact [10];
		Fact [12] = 12 * Fact [11];
		
		Fact [13] = 13 * Fact [12];
		Fact [14] = 14 * Fact [13];
		Fact [15] = 15 * Fact [14];
		Fact [16] = 16 * Fact [15];
		
		Fact [17] = 17 * Fact [16];
		Fact [18] = 18 * Fact [17];
		Fact [19] = 19 * Fact [18];
		Fact [20] = 20 * Fact [19];
		
		Fact [21] = 21 * Fact [20];
		Fact [22] = 22 * Fact [21];
		Fact [23] = 23 * Fact [22];
		Fact [24] = 24 * Fact [23];
		
		Fact [25] = 25 * Fact [24];
		Fact [26] = 26 * Fact [25];
		Fact [27] = 27 * Fact [26];
		Fact [28] = 28 * Fact [27];
		
		Fact [29] = 29 * Fact [28];
		Fact [30] = 30 * Fact [29];
		Fact [31] = 31 * Fact [30];
		Fact [32] = 32 * Fact [31];
		
		FactorialLookup = Fact;
	}
	
	double Ni(int n, int i)
	{
		double ni;
		double a1 = factorial(n);
		double a2 = factorial(i);
		double a3 = factorial(n - i);
		// Binomial coefficient n choose i; e.g. Ni(4, 2) = 24 / (2 * 2) = 6.
		ni = a1 / (a2 * a3);
		return ni;
	}
	
	double Bernstein(int n, int i, double t)
	{
		double basis;
		double ti;
		// The endpoint cases t = 0 with i = 0, and t = 1 with i = n, are set to 1 directly instead
		// of going through Math.Pow with a zero base.
		if (t == 0.0 && i == 0)
			ti = 1.0;
		else
			ti = Math.Pow(t, i);
		double ini;
		if (n == i && t == 1.0)
			ini = 1.0;
		else
			ini = Math.Pow((1 - t), (n - i));
		basis = Ni(n, i) * ti * ini;
		return basis;
	}
	
	public void Bezier2D(double[] b, int cpts, ref double[] p)
	{
		// b holds interleaved x,y control points, so npts is half its length, and npts - 1 must
		// not exceed 32. p must hold at least 2 * cpts values and receives interleaved curve
		// points.
		int npts = b.Length / 2;
		int icount, jcount;
		int i1;
		int i;
		double t;
		// Calculate points on curve
		
		icount = 0;
		t = 0;
		// cpts samples span t from 0 to 1; e.g. cpts 5 gives t = 0, 0.25, 0.5, 0.75, 1.
		double dt = (1.0 / (cpts - 1));
		for (i1 = 0; i1 != cpts; i1++) 
		{ 
			// Snaps t to exactly 1 when accumulated steps land just short of it, so the last
			// sample equals the final control point.
			if (1.0 - t < 5.0E-6)
				t = 1.0;
			
			jcount = 0;
			p[icount] = 0.0;
			p[icount + 1] = 0.0;
			for (i = 0; i != npts; i++)
			{
				double basis = Bernstein(npts - 1, i, t);
				p[icount] += basis * b[jcount];
				p[icount + 1] += basis * b[jcount + 1];
				jcount = jcount + 2;
			}
			
			icount += 2;
			t += dt;
		}
	}
}
