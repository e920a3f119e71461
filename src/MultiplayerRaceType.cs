/// <summary>
/// Online race kinds; only BRACKET asks for a dial-in first.
/// </summary>
public enum MultiplayerRaceType
{
	BRACKET,
	GRUDGE,
	HEADS_UP,
	INDEX1050,
	INDEX590,
	INDEX890
}
