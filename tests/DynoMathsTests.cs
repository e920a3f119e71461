/*
 * Calls Dynometer.Calculate directly on a fresh game's dyno screen, with zero noise so every
 * reading is exact. The tests check the stock curve's points, its maxima and average, and how each
 * argument scales a point. They also check that the graph's y axis leaves room for the previous
 * run.
 */
using UnityEngine;
using Xunit;

public class DynoMathsTests
{
	static readonly Vector2 noNoise = new Vector2(0f, 0f);

	static Dynometer Dynometer()
	{
		Play.FreshGame();
		return Play.Screen<DynoRoomScreen>("Dyno").dynometer;
	}

	[Fact]
	public void StockCurveFromTwoThousandRpmWithTorqueMaximaAndAverages()
	{
		DynometerResults stock = Dynometer().Calculate(1f, 100f, 0, 0f, noNoise);

		Assert.Equal(17, stock.readings.Length);
		Assert.Equal(2000f, stock.readings[0].x);
		Assert.Equal(88.24f, stock.readings[0].y, 3);
		Assert.Equal(7500f, stock.MaxHP.x);
		Assert.Equal(367.65f, stock.MaxHP.y, 3);
		// Torque at each point is horsepower times 5252 over rpm, so 88.24 at 2000 rpm gives about
		// 231.7.
		Assert.Equal(88.24f * 5252f / 2000f, stock.readingsTQ[0].y, 3);
		Assert.Equal(5500f, stock.MaxTQ.x);
		float total = 0f;
		foreach (Vector2 reading in stock.readings)
			total += reading.y;
		// The average is the plain mean of all 17 horsepower readings.
		Assert.Equal(total / 17f, stock.AverageHP, 3);
	}

	[Fact]
	public void MultiplierAdderAndTuneScaleEachPoint()
	{
		Dynometer dyno = Dynometer();
		DynometerResults stock = dyno.Calculate(1f, 100f, 0, 0f, noNoise);
		DynometerResults tuned = dyno.Calculate(2f, 110f, 0, 0f, noNoise);
		DynometerResults blown = dyno.Calculate(1f, 100f, 1, 0.5f, noNoise);
		DynometerResults raw = dyno.Calculate(0f, 50f, 3, 1f, noNoise);

		// A multiplier of 2 with 110 in place of 100 scales each point by 2 × 1.1 = 2.2.
		Assert.Equal(stock.readings[5].y * 2.2f, tuned.readings[5].y, 2);
		// 6000 rpm: the supercharger curve's 10 at half boost adds 30%.
		Assert.Equal(6000f, blown.readings[8].x);
		Assert.Equal(stock.readings[8].y * 1.3f, blown.readings[8].y, 2);
		Assert.Equal(stock.readings[0].y, blown.readings[0].y, 3);
		Assert.Equal(stock.readings[8].y, raw.readings[8].y, 3);
	}

	[Fact]
	public void AxisHeightCoversThePreviousRunsPeak()
	{
		Dynometer dyno = Dynometer();
		dyno.Calculate(2f, 100f, 0, 0f, noNoise);
		Engine.Send(dyno, "FixedUpdate");
		dyno.Calculate(1f, 100f, 0, 0f, noNoise);

		// The expected height comes from the first, doubled run, whose peak is 367.65 × 2 = 735.3.
		// With 10% added and then one more, that gives 809.83, above the second run's own peak of
		// 367.65.
		Assert.Equal(367.65f * 2f * 1.1f + 1f, dyno.graph.yAxis.AxisMaxValue, 2);
	}
}
