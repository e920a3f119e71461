/*
 * Describes a multiplayer race. It adds host lane, password, tyre name, race style and a
 * membership flag to the base Race, and fills the inherited opponent, payout and tree fields in
 * its constructor. TempRaces builds a fixed list of 19 sample races that share dial-in, tree, lane
 * and password, and differ in opponent name, payout, power adder, tyres and race style.
 */
using UnityEngine;

public class MultiplayerRace : Race
{
    public MultiplayerRaceType multiplayerRaceType;
    public string password;
    public int hostLane;
    /// <summary>
    /// Tyre name as text, kept apart from the numeric tireType stored in the inherited fields.
    /// </summary>
    public string tires;
    /// <summary>
    /// Not set by the constructor, so it starts false.
    /// </summary>
    public bool hostedByMember;

    /// <summary>
    /// tireType, comboType and blockType default to 0 when omitted.
    /// </summary>
    public MultiplayerRace(string opponentName, float opponentDialIn, int payout,
        string powerAdder, string tires,
        MultiplayerRaceType multiplayerRaceType, string password,
        TreeType treeType, int hostLane, int tireType = 0,
        int comboType = 0, int blockType = 0)
        : base(RaceType.MULTIPLAYER)
    {
        this.opponentName = opponentName;
        this.opponentDialIn = opponentDialIn;
        this.payout = payout;
        // calculatedPayout starts equal to payout. type is set again after
        // base(RaceType.MULTIPLAYER), with the same value.
        this.calculatedPayout = payout;
        this.type = RaceType.MULTIPLAYER;
        this.multiplayerRaceType = multiplayerRaceType;
        this.password = password;
        this.opponentPoweradder = powerAdder;
        this.treeType = treeType;
        this.hostLane = hostLane;
        this.tires = tires;
        this.tireType = tireType;
        this.comboType = comboType;
        this.blockType = blockType;
    }

    public static MultiplayerRace[] TempRaces()
    {
        // Exactly 19 lines fill the 19 slots; adding one more without enlarging the array makes
        // that assignment throw IndexOutOfRangeException.
        MultiplayerRace[] races = new MultiplayerRace[19];
        int step = 0;

        // Every entry uses dial-in 14.40, the full tree, host lane 1 and string.Empty as password;
        // payouts are 0, 500 or 1000.
        races[step++] = new MultiplayerRace("Sam Carter", 14.40f, 1000,     "Naturally Aspirated", "ET Streets", MultiplayerRaceType.GRUDGE, string.Empty, TreeType.FULL,  1, 0, 0, 0);
        races[step++] = new MultiplayerRace("Lee Morgan", 14.40f, 0,        "Blown",              "Full Slicks", MultiplayerRaceType.GRUDGE, string.Empty, TreeType.FULL, 1, 0, 0, 0);
        races[step++] = new MultiplayerRace("Pat Quinn", 14.40f, 1000,   "Turbo",              "10.5 Slicks", MultiplayerRaceType.GRUDGE, string.Empty, TreeType.FULL,  1, 0, 0, 0);

        races[step++] = new MultiplayerRace("Dale Rivers", 14.40f, 500,     "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.GRUDGE, string.Empty, TreeType.FULL, 1, 0, 0, 0);
        races[step++] = new MultiplayerRace("Testing Race", 14.40f, 1000,   "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.GRUDGE, string.Empty, TreeType.FULL, 1, 0, 0, 0);
        races[step++] = new MultiplayerRace("Testing Race", 14.40f, 1000,   "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.GRUDGE, string.Empty, TreeType.FULL, 1, 0, 0, 0);

        // Eight bracket races follow the first six grudge races.
        races[step++] = new MultiplayerRace("Testing Race", 14.40f, 1000,   "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.BRACKET, string.Empty, TreeType.FULL, 1, 0, 0, 0);
        races[step++] = new MultiplayerRace("Testing Race", 14.40f, 0,      "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.BRACKET, string.Empty, TreeType.FULL, 1, 0, 0, 0);
        races[step++] = new MultiplayerRace("Testing Race", 14.40f, 1000,   "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.BRACKET, string.Empty, TreeType.FULL, 1, 0, 0, 0);

        races[step++] = new MultiplayerRace("Testing Race", 14.40f, 1000,   "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.BRACKET, string.Empty, TreeType.FULL, 1, 0, 0, 0);
        races[step++] = new MultiplayerRace("Testing Race", 14.40f, 1000,   "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.BRACKET, string.Empty, TreeType.FULL, 1, 0, 0, 0);
        races[step++] = new MultiplayerRace("Testing Race", 14.40f, 1000,   "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.BRACKET, string.Empty, TreeType.FULL, 1, 0, 0, 0);

        races[step++] = new MultiplayerRace("Testing Race", 14.40f, 0,      "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.BRACKET, string.Empty, TreeType.FULL, 1, 0, 0, 0);
        races[step++] = new MultiplayerRace("Testing Race", 14.40f, 1000,   "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.BRACKET, string.Empty, TreeType.FULL, 1, 0, 0, 0);

        // Three heads-up races come next, and two more grudge races close the list, giving 8
        // grudge, 8 bracket and 3 heads-up.
        races[step++] = new MultiplayerRace("Testing Race", 14.40f, 1000,   "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.HEADS_UP, string.Empty, TreeType.FULL, 1, 0, 0, 0);
        races[step++] = new MultiplayerRace("Testing Race", 14.40f, 0,      "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.HEADS_UP, string.Empty, TreeType.FULL, 1, 0, 0, 0);

        races[step++] = new MultiplayerRace("Testing Race", 14.40f, 1000,   "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.HEADS_UP, string.Empty, TreeType.FULL, 1, 0, 0, 0);
        races[step++] = new MultiplayerRace("Testing Race", 14.40f, 0,      "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.GRUDGE, string.Empty, TreeType.FULL, 1, 0, 0, 0);

        races[step++] = new MultiplayerRace("Testing Race", 14.40f, 1000,   "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.GRUDGE, string.Empty, TreeType.FULL, 1, 0, 0, 0);

        // Each call builds a new array of new objects, so callers can change entries without
        // affecting later calls.
        return races;
    }
}
