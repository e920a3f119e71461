/// <summary>
/// Only one part of a group can be installed at a time; NONE parts stack.
/// </summary>
public enum ModificationGroup
{
	NONE,
	BLOCK,
	INTAKE,
	HEAD,
	VALVETRAIN,
	CAM,
	HEADERS,
	POWERADDER,
	TIRES,
	CHASSIS,
	HOOD,
	SPOILER,
	WHEELS,
	EXHAUST_APPEARANCE
}
