using UnityEngine;

public enum RaceType
{
	CAREER,
	MULTIPLAYER
}

public enum TreeType
{
	FULL,
	PRO
}

/// <summary>
/// One race: who and what the player races, on which tree and over what distance.
/// </summary>
public class Race
{
	public const float METERS_PER_FOOT = 0.3048f;

	public RaceType type;
	public string opponentName;
	public float opponentDialIn;
	public int payout;
	public int calculatedPayout;
	public string opponentPoweradder;
	public TreeType treeType;
	public int tireType;
	public int comboType;
	public int blockType;
	public bool isTutorial;
	public int locationID;
	// Track units are metres; a quarter mile unless set.
	public float distance = 1320 * METERS_PER_FOOT;

	public Race(RaceType type)
	{
		this.type = type;
	}

	public void SetDistanceInFeet(int feet)
	{
		distance = feet * METERS_PER_FOOT;
	}
}
