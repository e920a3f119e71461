/*
 * Defines the upgrade catalogue: each Modification holds a name, a price, power, grip, weight and
 * strength values, a ModificationType, a ModificationGroup and an icon name. Modifications builds
 * a fixed table of 68 entries on first read and caches it in a static field, and GetByName
 * searches that table. Entries are created in section order and each id equals its array index, so
 * the ids depend on the order of the lines.
 */
using UnityEngine;

public class Modification
{
    /// <summary>
    /// GetByName matches this with case-sensitive ordinal equality; if two entries shared a name,
    /// the earlier one would win.
    /// </summary>
    public string name;
	public float power;
	public float grip;
	public float weight;
    /// <summary>
    /// The fifth stat after power, grip and weight. In the table only engine blocks, heads and
    /// valvetrain items set it above 0.
    /// </summary>
    public float strength;
	public int cost;
	/// <summary>
	/// The Modifications table sets this to the entry's array index.
	/// </summary>
	public int id;
    /// <summary>
    /// The shorter constructor sets this to NONE.
    /// </summary>
    public ModificationGroup group;

    public ModificationType type;
    public string icon;

    /// <summary>
    /// Form for items outside any group. Stats are passed in the order cost, power, grip, weight,
    /// strength.
    /// </summary>
    public Modification(int id, string name, int cost, float power, float grip, float weight, float strength, ModificationType type, string icon)
    {
        this.id = id;
        this.name = name;
        this.power = power;
        this.grip = grip;
        this.weight = weight;
        this.type = type;
        this.icon = icon;
        this.cost = cost;
        this.strength = strength;
        group = ModificationGroup.NONE ;
    }

    /// <summary>
    /// Same as the other constructor but takes the group explicitly.
    /// </summary>
    public Modification(int id, string name, int cost, float power, float grip, float weight, float strength, ModificationType type, string icon, ModificationGroup group)
    {
        this.id = id;
        this.name = name;
        this.power = power;
        this.grip = grip;
        this.weight = weight;
        this.type = type;
        this.icon = icon;
        this.cost = cost;
        this.strength = strength;
        this.group = group;
    }

    /// <summary>
    /// Null until Modifications is first read, then holds the built table for the rest of the run.
    /// </summary>
    private static Modification[] modifications = null;
    /// <summary>
    /// Linear scan, and the first call triggers the table build. Returns null when no name matches.
    /// </summary>
    public static Modification GetByName(string name)
    {
        foreach(Modification mod in Modifications)
        {
            if (mod.name == name)
                return mod;
        }
        return null;
    }

    public static Modification[] Modifications
    {
        get
        {
            // Built once, so later reads return the same array and any change to an entry is seen
            // by every caller.
            if (modifications != null)
                return modifications;

            // Each line uses step as the array index before step++ runs in the argument list, so
            // id and index always match: the first block is index 0 with id 0, the last entry is
            // index 67.
            int step = 0;
            // Sized for exactly the 68 entries below. One more line would throw
            // IndexOutOfRangeException, and one fewer would leave a null slot that GetByName would
            // dereference.
            modifications = new Modification[68];

            // Engine Blocks
            modifications[step] = new Modification(step++, "Stroked Stock Block", 1500, 5, 0, 0, 5, ModificationType.ENGINE, "BlockRed", ModificationGroup.BLOCK);
            // Blocks rise in price from 1500 to 8000 while power goes from 5 to 15 and strength
            // from 5 to 40, so strength climbs fastest in this group.
            modifications[step] = new Modification(step++, "Aluminum Small Block", 3000, 8, 0, 0, 10, ModificationType.ENGINE, "BlockBlue", ModificationGroup.BLOCK);
            modifications[step] = new Modification(step++, "Billet Big Block", 6000, 10, 0, 0, 20, ModificationType.ENGINE, "BlockLightGrey", ModificationGroup.BLOCK);
            modifications[step] = new Modification(step++, "Race Big Block", 8000, 15, 0, 0, 40, ModificationType.ENGINE, "BlockBlack", ModificationGroup.BLOCK);

            // Intakes carry type EXHAUST but group INTAKE; type and group are set independently
            // throughout the table.
            modifications[step] = new Modification(step++, "Ported Intake", 500, 2, 0, 0, 0, ModificationType.EXHAUST, "IntakeDualPlane", ModificationGroup.INTAKE);
            modifications[step] = new Modification(step++, "Performance Intake", 1000, 5, 0, 0, 0, ModificationType.EXHAUST, "IntakeDualPlane", ModificationGroup.INTAKE);
            modifications[step] = new Modification(step++, "High Rise Intake", 2000, 8, 0, 0, 0, ModificationType.EXHAUST, "IntakeMidRise", ModificationGroup.INTAKE);
            modifications[step] = new Modification(step++, "Race Tuned Intake", 3000, 10, 0, 0, 0, ModificationType.EXHAUST, "IntakeHighRise", ModificationGroup.INTAKE);

            // Heads
            modifications[step] = new Modification(step++, "Street Ported Heads", 1200, 10, 0, 0, 5, ModificationType.ENGINE, "CylinderHeadOrange", ModificationGroup.HEAD);
            // Heads give the largest engine power steps, from 10 to 30, with strength from 5 to
            // 20.
            modifications[step] = new Modification(step++, "Race Ported Heads", 3000, 15, 0, 0, 10, ModificationType.ENGINE, "CylinderHeadBlue", ModificationGroup.HEAD);
            modifications[step] = new Modification(step++, "Billet Heads", 6000, 20, 0, 0, 15, ModificationType.ENGINE, "CylinderHeadRed", ModificationGroup.HEAD);
            modifications[step] = new Modification(step++, "Custom Race Heads", 8000, 30, 0, 0, 20, ModificationType.ENGINE, "CylinderHeadSilver", ModificationGroup.HEAD);

            //Valvetrain
            modifications[step] = new Modification(step++, "Tuned Valvetrain", 1000, 5, 0, 2, 5, ModificationType.ENGINE, "ValveTrainGreen", ModificationGroup.VALVETRAIN);
            // Valvetrain is the only engine group that also sets weight, from 2 to 6.
            modifications[step] = new Modification(step++, "Lightweight Valvetrain", 1500, 8, 0, 4, 10, ModificationType.ENGINE, "ValveTrainBlue", ModificationGroup.VALVETRAIN);
            modifications[step] = new Modification(step++, "Race Valvetrain", 2000, 10, 0, 6, 15, ModificationType.ENGINE, "ValveTrainCopper", ModificationGroup.VALVETRAIN);

            // Cams
            modifications[step] = new Modification(step++, "Street Grind Cam", 1000, 8, 0, 0, 0, ModificationType.ENGINE, "Cam", ModificationGroup.CAM);
            // Cams add power only, from 8 to 15, and all three use the icon "Cam".
            modifications[step] = new Modification(step++, "Race Grind Cam", 1500, 12, 0, 0, 0, ModificationType.ENGINE, "Cam", ModificationGroup.CAM);
            modifications[step] = new Modification(step++, "Custom Grind Cam", 2000, 15, 0, 0, 0, ModificationType.ENGINE, "Cam", ModificationGroup.CAM);

            // Headers
            modifications[step] = new Modification(step++, "Shorty Headers", 600,  8, 0, 0, 0, ModificationType.EXHAUST, "ShortyHeaders", ModificationGroup.HEADERS);
            // Headers add 8 to 15 power for a cost of 600 to 2500.
            modifications[step] = new Modification(step++, "Equal Length Headers", 950,  10, 0, 0, 0, ModificationType.EXHAUST, "EqualLengthHeaders", ModificationGroup.HEADERS);
            modifications[step] = new Modification(step++, "Long Tube Headers", 1500,  12, 0, 0, 0, ModificationType.EXHAUST, "LongTubeHeaders", ModificationGroup.HEADERS);
            modifications[step] = new Modification(step++, "Custom Tuned Headers", 2500,  15, 0, 0, 0, ModificationType.EXHAUST, "LongTubeHeaders", ModificationGroup.HEADERS);

            //Exhaust
            modifications[step] = new Modification(step++, "Dumps", 500,  2, 0, 0, 0, ModificationType.EXHAUST, "WeightReduction");
            // Both exhaust items use the shorter constructor, so their group is NONE.
            modifications[step] = new Modification(step++, "Tuned mid-pipe", 1500, 10, 0, 0, 0, ModificationType.EXHAUST, "WeightReduction");

            //Adders
            modifications[step] = new Modification(step++, "Stage 1 Blower", 3500, 20, 0, 0, 0, ModificationType.FORCEDINDUCTION, "Blower", ModificationGroup.POWERADDER);
            // Blowers, nitrous and turbos all use group POWERADDER and the same cost and power
            // ladder: 3500 for 20, 5000 for 35, 7500 for 45 and 12000 for 50.
            modifications[step] = new Modification(step++, "Stage 2 Blower", 5000, 35, 0, 0, 0, ModificationType.FORCEDINDUCTION, "Blower", ModificationGroup.POWERADDER);
            modifications[step] = new Modification(step++, "Stage 3 Blower", 7500, 45, 0, 0, 0, ModificationType.FORCEDINDUCTION, "Blower", ModificationGroup.POWERADDER);
            modifications[step] = new Modification(step++, "Stage 4 Blower", 12000, 50, 0, 0, 0, ModificationType.FORCEDINDUCTION, "Blower", ModificationGroup.POWERADDER);

            // Nitrous entries reuse the WeightReduction icon.
            modifications[step] = new Modification(step++, "100 Shot Nitrous", 3500, 20, 0, 0, 0, ModificationType.FORCEDINDUCTION, "WeightReduction", ModificationGroup.POWERADDER);
            modifications[step] = new Modification(step++, "150 Shot Nitrous", 5000, 35, 0, 0, 0, ModificationType.FORCEDINDUCTION, "WeightReduction", ModificationGroup.POWERADDER);
            modifications[step] = new Modification(step++, "Two Stage Nitrous", 7500, 45, 0, 0, 0, ModificationType.FORCEDINDUCTION, "WeightReduction", ModificationGroup.POWERADDER);
            modifications[step] = new Modification(step++, "Three Stage Nitrous", 12000, 50, 0, 0, 0, ModificationType.FORCEDINDUCTION, "WeightReduction", ModificationGroup.POWERADDER);

            modifications[step] = new Modification(step++, "Stage 1 Turbo", 3500, 20, 0, 0, 0, ModificationType.FORCEDINDUCTION, "Turbo", ModificationGroup.POWERADDER);
            modifications[step] = new Modification(step++, "Stage 2 Turbo", 5000, 35, 0, 0, 0, ModificationType.FORCEDINDUCTION, "Turbo", ModificationGroup.POWERADDER);
            modifications[step] = new Modification(step++, "Stage 3 Turbo", 7500, 45, 0, 0, 0, ModificationType.FORCEDINDUCTION, "Turbo", ModificationGroup.POWERADDER);
            modifications[step] = new Modification(step++, "Stage 4 Turbo", 12000, 50, 0, 0, 0, ModificationType.FORCEDINDUCTION, "Turbo", ModificationGroup.POWERADDER);

            //Chassis
            modifications[step] = new Modification(step++, "Lightweight Seats", 1000, 0, 0 ,3, 0, ModificationType.CHASSIS, "WeightReduction");
            // The chassis weight items use the shorter constructor, so their group is NONE; each
            // adds 3 or 5 weight.
            modifications[step] = new Modification(step++, "Lightweight Wheels", 1500, 0, 0, 5, 0, ModificationType.CHASSIS, "WeightReduction");
            modifications[step] = new Modification(step++, "Lightweight Battery", 350, 0, 0, 3, 0, ModificationType.CHASSIS, "WeightReduction");
            modifications[step] = new Modification(step++, "Driver diet", 300, 0, 0, 3, 0, ModificationType.CHASSIS, "WeightReduction");
            modifications[step] = new Modification(step++, "Lexan Windows", 1300, 0, 0, 5, 0, ModificationType.CHASSIS, "WeightReduction");
            modifications[step] = new Modification(step++, "Stripped Interior", 250, 0, 0, 5, 0, ModificationType.CHASSIS, "WeightReduction");

            //Traction
            modifications[step] = new Modification(step++, "Drag Radials", 1000, 0, 20, 0, 0, ModificationType.TIRES, "DragRadials", ModificationGroup.TIRES);
            // Tyres add grip only, from 20 for 1000 up to 50 for 5000.
            modifications[step] = new Modification(step++, "ET Streets", 1500, 0, 30, 0, 0, ModificationType.TIRES, "ETStreets", ModificationGroup.TIRES);
            modifications[step] = new Modification(step++, "10.5 Slicks", 2000, 0, 40, 0, 0, ModificationType.TIRES, "Slicks", ModificationGroup.TIRES );
            modifications[step] = new Modification(step++, "Full Slicks", 5000, 0, 50, 0, 0, ModificationType.TIRES, "Slicks", ModificationGroup.TIRES);

            //Roll cage
            modifications[step] = new Modification(step++, "Roll bar", 800, 0, 5, 0, 0, ModificationType.TIRES, "WeightReduction", ModificationGroup.CHASSIS);
            // Roll-cage items have type TIRES and group CHASSIS and add grip; the tube chassis
            // gives 40 for 8000.
            modifications[step] = new Modification(step++, "Bolt-in cage", 1500, 0, 10, 0, 0, ModificationType.TIRES, "WeightReduction", ModificationGroup.CHASSIS);
            modifications[step] = new Modification(step++, "Tube chassis", 8000, 0, 40, 0, 0, ModificationType.TIRES, "WeightReduction", ModificationGroup.CHASSIS);

            // Suspension
            modifications[step] = new Modification(step++, "Four-Link", 3000, 0, 20, 0, 0, ModificationType.TIRES, "WeightReduction");
            // The wheelie bar sets all four stats to 0 and has no group.
            modifications[step] = new Modification(step++, "Wheelie Bar", 2000, 0, 0, 0, 0, ModificationType.TIRES, "WheelieBar");

            //Driveline/Transmission
            modifications[step] = new Modification(step++, "Adjustable Suspension", 1500, 0, 0, 0, 0, ModificationType.DRIVELINE, "CoilOver");
            // Driveline items also have zero stats and group NONE.
            modifications[step] = new Modification(step++, "Adjustable Computer", 2000, 0, 0, 0, 0, ModificationType.DRIVELINE, "ECU");
            modifications[step] = new Modification(step++, "Adjustable Transmission", 5000, 0, 0, 0, 0, ModificationType.DRIVELINE, "Transmission");

            //Hoods
            modifications[step] = new Modification(step++, "Cowl Hood", 3000, 0, 0, 0, 0, ModificationType.APPEARANCE, "HoodCowl", ModificationGroup.HOOD);
            // Hoods, spoiler, wheels and paint are APPEARANCE items with zero stats, told apart by
            // their group.
            modifications[step] = new Modification(step++, "Pro Mod Scoop", 5000, 0, 0, 0, 0, ModificationType.APPEARANCE, "HoodScoop", ModificationGroup.HOOD);

            //Spoilers
            modifications[step] = new Modification(step++, "Drag Spoiler", 5000, 0, 0, 0, 0, ModificationType.APPEARANCE, "SpoilerDrag", ModificationGroup.SPOILER);

            // Wheels
            modifications[step] = new Modification(step++, "Wheel 1", 4000, 0, 0, 0, 0, ModificationType.APPEARANCE, "WheelSet02", ModificationGroup.WHEELS);
            // The six wheel sets all cost 4000 and differ only in name and icon.
            modifications[step] = new Modification(step++, "Wheel 2", 4000, 0, 0, 0, 0, ModificationType.APPEARANCE, "WheelSet03", ModificationGroup.WHEELS);
            modifications[step] = new Modification(step++, "Wheel 3", 4000, 0, 0, 0, 0, ModificationType.APPEARANCE, "WheelSet04", ModificationGroup.WHEELS);
            modifications[step] = new Modification(step++, "Wheel 4", 4000, 0, 0, 0, 0, ModificationType.APPEARANCE, "WheelSet05", ModificationGroup.WHEELS);
            modifications[step] = new Modification(step++, "Wheel 5", 4000, 0, 0, 0, 0, ModificationType.APPEARANCE, "WheelSet06", ModificationGroup.WHEELS);
            modifications[step] = new Modification(step++, "Wheel 6", 4000, 0, 0, 0, 0, ModificationType.APPEARANCE, "WheelSet07", ModificationGroup.WHEELS);

            // These five cost 10000 each. The paint and black-wheel entries pass NONE explicitly,
            // the same value the shorter constructor would set.
            modifications[step] = new Modification(step++, "Custom Paint", 10000, 0, 0, 0, 0, ModificationType.APPEARANCE, "PaintShop", ModificationGroup.NONE);
            modifications[step] = new Modification(step++, "Matte Paint", 10000, 0, 0, 0, 0, ModificationType.APPEARANCE, "PaintShop", ModificationGroup.NONE);
            modifications[step] = new Modification(step++, "Black Wheels", 10000, 0, 0, 0, 0, ModificationType.APPEARANCE, "WheelSet02Black", ModificationGroup.NONE);
            // Zoomies and Side Exit share group EXHAUST_APPEARANCE and reuse a wheel icon name.
            modifications[step] = new Modification(step++, "Zoomies", 10000, 0, 0, 0, 0, ModificationType.APPEARANCE, "WheelSet02Black", ModificationGroup.EXHAUST_APPEARANCE);
            modifications[step] = new Modification(step++, "Side Exit", 10000, 0, 0, 0, 0, ModificationType.APPEARANCE, "WheelSet02Black", ModificationGroup.EXHAUST_APPEARANCE);

            // Index 67 is the last slot filled.
            return modifications;
        }
    }
}
