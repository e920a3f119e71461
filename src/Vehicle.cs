/*
 * Holds the fixed roster of 22 vehicles and each one's saved player state, and derives performance
 * numbers from installed modifications. Both instance constructors end in LoadUserData, which
 * reads ownership, modifications, color, tune and dial-in from DataStore under keys prefixed by
 * resourceName. It also rebuilds flags such as tires, block and power adder from the names of
 * installed modifications. Stat properties compound each installed modification's percentage onto
 * a base value. Mutating methods call Save, which writes everything back and reloads, so the
 * derived flags follow the stored list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Vehicle {
	/// <summary>
	/// Filled by the static constructor; since instance constructors read DataStore, the whole
	/// roster loads its saved state when the class is first used.
	/// </summary>
	private static Vehicle[] vehicles;

	/// <summary>
	/// Stored as text under resourceName + "Dial".
	/// </summary>
	public float dialIn;
	/// <summary>
	/// Parallel to modificationStatus: entry i is a modification id, and status i is 1 when
	/// installed and 0 when listed but not installed.
	/// </summary>
	public int[] modifications = new int[0];
	public int[] modificationStatus = new int[0];
	public string displayName;
	public string resourceName;
	public int basePower = 300;
	public int baseWeight = 800;
	public int baseStrength = 50;
	public int cost = 20000;
	public float baseGrip = 1.5f;
	public bool isOwned;
	public TuneTable tune = new TuneTable();
	public string block = "Small Block";
	public Color color;
	public bool hasBlower = false;
	public bool hasNitrous = false;
	public bool hasTurbo = false;
	public bool hasZoomies = false;
	public bool hasSideExit = false;
	public bool hasWheelieBar = false;
	public string tires;
	public bool comingSoon;
	public int powerAdderStage;
	public bool hidden;

	public Vehicle (string resourceName, string displayName, int basePower, int baseWeight, float baseGrip) {
		this.resourceName = resourceName;
		this.displayName = displayName;
		this.basePower = basePower;
		this.baseWeight = baseWeight;
		this.baseGrip = baseGrip;
		hidden = false;
		LoadUserData (this);
	}

	/// <summary>
	/// hidden and comingSoon come only from the constructor; SaveUserData does not store them.
	/// </summary>
	public Vehicle (string resourceName, string displayName, int basePower, int baseWeight, float baseGrip, bool hidden, bool comingSoon = false) {
		this.resourceName = resourceName;
		this.displayName = displayName;
		this.basePower = basePower;
		this.baseWeight = baseWeight;
		this.baseGrip = baseGrip;
		this.hidden = hidden;
		this.comingSoon = comingSoon;
		LoadUserData (this);
	}

	static Vehicle () {
		// Indices 13 to 20 use numeric strings as resource names; FunnyCar is the only comingSoon
		// entry, and its stats are also hard-coded in the Total properties.
		vehicles = new Vehicle[22];
		vehicles[0] = new Vehicle ("Backwoods", "Backwoods", 350, 1200, 2f, false, false);
		vehicles[1] = new Vehicle ("Bite", "Bite", 350, 1200, 2f, false, false);
		vehicles[2] = new Vehicle ("GreyHair", "GreyHair", 350, 1200, 2f, false, false);
		vehicles[3] = new Vehicle ("Mullet", "Mullet", 350, 1200, 2f, false, false);
		vehicles[4] = new Vehicle ("WorkingMan", "WorkingMan", 350, 1200, 2f, false, false);
		vehicles[5] = new Vehicle ("Thoroughbred", "Thoroughbred", 350, 1200, 2f, false, false);
		vehicles[6] = new Vehicle ("Turbo80s", "Turbo80s", 350, 1200, 2f, false, false);
		vehicles[7] = new Vehicle ("Super", "Super", 350, 1200, 2f, false, false);
		vehicles[8] = new Vehicle ("BrandonStock", "BrandonStock", 350, 1200, 2f, false, false);
		vehicles[9] = new Vehicle ("Pacific", "Pacific", 350, 1200, 2f, false, false);
		vehicles[10] = new Vehicle ("Euro", "Euro", 350, 1200, 2f, false, false);
		vehicles[11] = new Vehicle ("Rotor", "Rotor", 350, 1200, 2f, false, false);
		vehicles[12] = new Vehicle ("Fox", "Fox", 350, 1200, 2f, false, false);

		vehicles[13] = new Vehicle ("14", "14", 350, 1200, 2f, false, false);
		vehicles[14] = new Vehicle ("15", "15", 350, 1200, 2f, false, false);
		vehicles[15] = new Vehicle ("16", "16", 350, 1200, 2f, false, false);
		vehicles[16] = new Vehicle ("17", "17", 350, 1200, 2f, false, false);
		vehicles[17] = new Vehicle ("18", "18", 350, 1200, 2f, false, false);
		vehicles[18] = new Vehicle ("19", "19", 350, 1200, 2f, false, false);
		vehicles[19] = new Vehicle ("20", "20", 350, 1200, 2f, false, false);
		vehicles[20] = new Vehicle ("21", "21", 350, 1200, 2f, false, false);

		vehicles[21] = new Vehicle ("FunnyCar", "FunnyCar", 2000, 500, 5.0f, false, true);
	}

	public static Vehicle[] Vehicles {
		get { return vehicles; }
	}

	public float MaxRevs () {
		// Strength above base spreads revs between 7500 and 9000: with baseStrength 50 and
		// TotalStrength 75, ts = 25 gives 7500 + 1500 * 0.5 = 8250. The result is not clamped, so
		// strength beyond base + 50 yields more than 9000.
		float ts = TotalStrength - baseStrength;
		if (TotalStrength == baseStrength) {
			ts = TotalStrength - 50f;
		}
		float rMax = 9000;
		float rMin = 7500;
		float rFull = rMax - rMin;
		return rMin + (rFull * (ts / 50f));
	}

	public void Save () {
		SaveUserData (this);
		// The reload keeps hasBlower, tires, block and the other name-derived flags in step with
		// the list just saved.
		LoadUserData ();
	}

	public float TotalPowerExcluded (int modificationID) {
		// Gives the stat without modificationID's group by skipping every installed modification
		// in that group. For group NONE it returns the capped TotalPower; otherwise neither the
		// 1450 cap nor the FunnyCar value applies.
		if (Modification.Modifications [modificationID].group == ModificationGroup.NONE) {
			return TotalPower;
		} else {
			float tp = basePower;
			for (int i = 0; i < modifications.Length; i++) {
				if (modificationStatus[i] == 1) {
					if (Modification.Modifications[modifications[i]].group != Modification.Modifications [modificationID].group) {
						tp = tp + (tp * (Modification.Modifications [modifications [i]].power / 100f));
					}
				}
			}
			return tp;
		}
	}

	public float TotalPower {
		get {
			if (resourceName == "FunnyCar") {
				return 4500;
			}
			// Percentages compound in turn, and only status-1 entries count: base 300 with two
			// installed +10% mods gives 300, then 330, then 363.
			float tp = basePower;
			for (int i = 0; i < modifications.Length; i++) {
				if (modificationStatus[i] == 1) {
					tp = tp + (tp * (Modification.Modifications [modifications [i]].power / 100f));
				}
			}
			// Capped at 1450 for every vehicle except FunnyCar, which returns a fixed 4500.
			return Mathf.Min(1450, tp);
		}
	}

	public float TotalPowerTuned {
		get {
			if (resourceName == "FunnyCar") {
				return 4500;
			}
			float tp = basePower;
			for (int i = 0; i < modifications.Length; i++) {
				if (modificationStatus[i] == 1) {
					tp = tp + (tp * (Modification.Modifications [modifications [i]].power / 100f));
				}
			}
			// Scaled by the fuel and timing tune (at most 110%) and capped at 1550; e.g. 1000 at
			// 109% gives 1090.
			return Mathf.Min(1550, tp * (FuelTunePercentage() * .01f));
		}
	}

	public float TotalStrengthExcluded (int modificationID) {
		if (Modification.Modifications [modificationID].group == ModificationGroup.NONE) {
			return TotalStrength;
		} else {
			float tp = baseStrength;
			for (int i = 0; i < modifications.Length; i++) {
				if (modificationStatus[i] == 1) {
					if (Modification.Modifications[modifications[i]].group != Modification.Modifications [modificationID].group) {
						tp = tp + (tp * (Modification.Modifications [modifications [i]].strength / 100f));
					}
				}
			}
			return tp;
		}
	}

	public float TotalStrength {
		get {
			if (resourceName == "FunnyCar") {
				return 100;
			}
			float tp = baseStrength;
			for (int i = 0; i < modifications.Length; i++) {
				if (modificationStatus[i] == 1) {
					tp = tp + (tp * (Modification.Modifications [modifications [i]].strength / 100f));
				}
			}
			// Capped at GameState.MAX_STRENGTH; FunnyCar returns a fixed 100.
			return Mathf.Min(GameState.MAX_STRENGTH, tp);
		}
	}

	public float TotalWeightExcluded (int modificationID) {
		if (Modification.Modifications [modificationID].group == ModificationGroup.NONE) {
			return TotalWeight;
		} else {
			float tp = baseWeight;
			for (int i = 0; i < modifications.Length; i++) {
				if (modificationStatus[i] == 1) {
					if (Modification.Modifications[modifications[i]].group != Modification.Modifications [modificationID].group) {
						// Weight percentages subtract, also compounding: 1200 with two 10%
						// reductions gives 1080, then 972.
						tp = tp - (tp * (Modification.Modifications [modifications [i]].weight / 100f));
					}
				}
			}
			return tp;
		}
	}

	public float TotalWeight {
		get {
			if (resourceName == "FunnyCar") {
				return 880;
			}
			float tp = baseWeight;
			for (int i = 0; i < modifications.Length; i++) {
				if (modificationStatus[i] == 1) {
					tp = tp - (tp * (Modification.Modifications [modifications [i]].weight / 100f));
				}
			}
			// Floored at GameState.MIN_WEIGHT.
			return Mathf.Max(tp, GameState.MIN_WEIGHT);
		}
	}

	public float TotalGripExcluded (int modificationID) {
		if (Modification.Modifications [modificationID].group == ModificationGroup.NONE) {
			return TotalGrip;
		} else {
			float tg = baseGrip;
			for (int i = 0; i < modifications.Length; i++) {
				if (modificationStatus[i] == 1) {
					if (Modification.Modifications[modifications[i]].group != Modification.Modifications [modificationID].group) {
						tg = tg + (tg * (Modification.Modifications [modifications [i]].grip / 100f));
					}
				}
			}
			// Unlike TotalGrip, this variant also clamps at zero from below.
			return Mathf.Clamp(tg, 0f, GameState.MAX_GRIP);
		}
	}

	public float TotalGrip {
		get {
			if (resourceName == "FunnyCar") {
				return 7f;
			} 

			float tg = baseGrip;
			for (int i = 0; i < modifications.Length; i++) {
				if (modificationStatus[i] == 1) {
					tg = tg + (tg * (Modification.Modifications [modifications [i]].grip / 100f));
				}
			}
			return Mathf.Min(tg, GameState.MAX_GRIP);
		}
	}

	public void AddModification (int id, bool installed) {
		// add to modifications array
		int[] newMods = new int[modifications.Length + 1];
		int[] newModStatus = new int[modificationStatus.Length + 1];
		modifications.CopyTo (newMods, 0);
		modificationStatus.CopyTo (newModStatus, 0);
		newMods [newMods.Length - 1] = id;
		newModStatus [newMods.Length - 1] = (installed ? 1 : 0);
		modifications = newMods;
		modificationStatus = newModStatus;

		// save the vehicle
		Save ();
	}

	public void RemoveModification (int id) {
		for (int i = 0; i < modifications.Length; i++) {
			if (modifications[i] == id) {
				// Every entry with this id gets status 0 but stays listed, so HasModification
				// still returns true.
				modificationStatus[i] = 0;
			}
		}

		// save the vehicle
		Save ();
	}

	public void InstallModifications (int[] modificationIDs) {
		// For each id, it uninstalls the rest of the group, adds the id uninstalled if absent,
		// then installs it. Each step calls Save, so one id can cause several writes and reloads.
		foreach (int id in modificationIDs) {
			Modification mod = Modification.Modifications [id];
			if (mod.group != ModificationGroup.NONE) {
				UninstallGroup (mod.group);
			}

			if (!HasModification (id)) {
				AddModification (id, false);
			}
			if (!HasModificationInstalled (id)) {
				InstallModification (id);  
			}
		}
	}

	public void UninstallGroup (ModificationGroup group) {
		// Acts on GameState.CurrentVehicle rather than this instance and does nothing when that is
		// null; ids outside Modification.Modifications are skipped.
		if (GameState.CurrentVehicle != null) {
			for (int i = 0; i < GameState.CurrentVehicle.modifications.Length; i++) {
				if (GameState.CurrentVehicle.modifications[i] < Modification.Modifications.Length) {
					Modification mod = Modification.Modifications [GameState.CurrentVehicle.modifications [i]];
					if (mod.group == group) {
						GameState.CurrentVehicle.RemoveModification (mod.id);
					}
				}
			}
		}
	}

	public void InstallModification (int id) {
		for (int i = 0; i < modifications.Length; i++) {
			if (modifications[i] == id) {
				modificationStatus[i] = 1;
			}
		}

		// save the vehicle
		Save ();
	}

	public bool HasModification (int id) {
		// True for any listed modification, installed or not.
		foreach (int n in modifications) {
			if (n == id) {
				return true;
			}
		}
		return false;
	}

	public bool HasModificationInstalled (int id) {
		for (int i = 0; i < modifications.Length; i++) {
			if (modifications[i] == id) {
				if (modificationStatus [i] == 1) {
					return true;
				}
			}
		}
		return false;
	}

	public bool HasModificationInstalled (string name) {
		int id = Modification.GetByName (name).id;
		return HasModificationInstalled (id);
	}

	public int OptimalFuelRate () {
		int r = 0;
		// -100 marks a missing value. Results lie in 3..19 or -19..-3, since integer Random.Range
		// excludes its upper bound, so zero and the marker never occur. The first random value is
		// stored, so it stays fixed for the vehicle.
		r = DataStore.GetInt (resourceName + "OFR", -100);

		if (r == -100) {
			r = Random.Range (3, 20);
			if (Random.Range (0, 2) == 0) {
				r *= -1;
			}
			DataStore.SetInt(resourceName + "OFR", r);
		}

		return r;
	}

	public int OptimalTiming () {
		int r = 0;
		// Same scheme as OptimalFuelRate, under the "OT" key.
		r = DataStore.GetInt (resourceName + "OT", -100);

		if (r == -100) {
			r = Random.Range (3, 20);
			if (Random.Range (0, 2) == 0) {
				r *= -1;
			}
			DataStore.SetInt (resourceName + "OT", r);
		}

		return r;
	}

	public static void SaveUserData (Vehicle vehicle) {
		string mods = string.Empty;
		for (int i = 0; i < vehicle.modifications.Length; i++) {
			// Stored as id,status pairs joined by '|', e.g. "3,1|7,0", the layout LoadUserData
			// parses.
			mods = mods + vehicle.modifications[i].ToString ();
			mods = mods + "," + vehicle.modificationStatus[i].ToString ();
			if (i < vehicle.modifications.Length - 1) {
				mods = mods + "|";
			}
		}
		DataStore.SetInt (vehicle.resourceName, vehicle.isOwned ? 1 : 0);
		DataStore.SetString (vehicle.resourceName + "Modifications", mods);
		// Color is saved as "r|g|b", matching the ".5|.5|.5" default read on load.
		DataStore.SetString (vehicle.resourceName + "Color", vehicle.color.r + "|" + vehicle.color.g + "|" + vehicle.color.b);
		DataStore.SetString (vehicle.resourceName + "Tune", vehicle.tune.Serialized); 
		DataStore.SetString (vehicle.resourceName + "Dial", vehicle.dialIn.ToString());
	
		// The first matching branch wins, so Cowl Hood beats Pro Mod Scoop. Wheel N maps to
		// wheelset id N + 1, with the lowest installed wheel winning, and to an empty id when no
		// wheel is installed.
		if (vehicle.HasModificationInstalled ("Cowl Hood")) {
			vehicle.HoodName = "Cowl";
		} else if (vehicle.HasModificationInstalled ("Pro Mod Scoop")) {
			vehicle.HoodName = "Scoop";
		} else {
			vehicle.HoodName = null;
		}

		if (vehicle.HasModificationInstalled ("Drag Spoiler")) {
			vehicle.SpoilerName = "Drag";
		} else {
			vehicle.SpoilerName = "Stock";
		}

		if (vehicle.HasModificationInstalled ("Wheel 1")) {
			vehicle.WheelsetID = "2";
		} else if (vehicle.HasModificationInstalled ("Wheel 2")) {
			vehicle.WheelsetID = "3";
		} else if (vehicle.HasModificationInstalled ("Wheel 3")) {
			vehicle.WheelsetID = "4";
		} else if (vehicle.HasModificationInstalled ("Wheel 4")) {
			vehicle.WheelsetID = "5";
		} else if (vehicle.HasModificationInstalled ("Wheel 5")) {
			vehicle.WheelsetID = "6";
		} else if (vehicle.HasModificationInstalled ("Wheel 6")) {
			vehicle.WheelsetID = "7";
		} else {
			vehicle.WheelsetID = string.Empty;
		}

		DataStore.SetString (vehicle.resourceName + "Hood", vehicle.HoodName); 
		DataStore.SetString (vehicle.resourceName + "Spoiler", vehicle.SpoilerName);
		DataStore.SetString (vehicle.resourceName + "Wheelset", vehicle.WheelsetID); 
	}

	public string FullComboString () {
		return PowerAdder + " " + block + " on " + tires;
	}

	public void LoadUserData () {
		LoadUserData (this);
	}

	public float FuelTunePercentage () {
		// An untouched tune, with both values zero, counts as exactly 100%.
		if (tune.fuelRate == 0 && tune.ignitionTiming == 0) {
			return 100f;
		}
		float x = tune.ignitionTiming;
		float ot = OptimalTiming();
		// Each half scores 10 minus 10 times its relative error. Example: optimal timing 10 and
		// tune 8 gives 10 - 10 * 0.2 = 8; with fuel exact (10) the result is 100 + 9 = 109.
		float ign = 10f - (10f * (Mathf.Abs(Mathf.Abs(ot - x) / ot)));

		float y = tune.fuelRate;
		float ofr = OptimalFuelRate();
		float fuel = 10f - (10f * Mathf.Abs(Mathf.Abs(ofr - y) / ofr));
		return 100f + ((fuel + ign) / 2f);
	}

	public static void LoadUserData (Vehicle vehicle) {
		// Defaults when nothing is stored: not owned, no modifications, mid-grey color, dial-in 0.
		int own = DataStore.GetInt (vehicle.resourceName, 0);
		string mods = DataStore.GetString (vehicle.resourceName + "Modifications", string.Empty); 
		string color = DataStore.GetString (vehicle.resourceName + "Color", ".5|.5|.5"); 
		float dial = float.Parse (DataStore.GetString (vehicle.resourceName + "Dial", "0"));

		vehicle.HoodName = DataStore.GetString (vehicle.resourceName + "Hood", "Stock");
		vehicle.SpoilerName = DataStore.GetString (vehicle.resourceName + "Spoiler", "Stock");
		vehicle.WheelsetID = DataStore.GetString (vehicle.resourceName + "Wheelset", string.Empty);

		// Each derived flag is reset before parsing, so a reload keeps no flags from modifications
		// that are no longer installed.
		vehicle.tires = "Street Tires";
		vehicle.hasBlower = false;
		vehicle.hasNitrous = false;
		vehicle.hasTurbo = false;
		vehicle.hasWheelieBar = false;
		vehicle.hasZoomies = false;
		vehicle.hasSideExit = false;
		vehicle.powerAdderStage = 0;
		vehicle.block = "Small Block";
		vehicle.isOwned = own == 1 ? true : false;
		vehicle.tune.LoadDefaults ();
		vehicle.tune = new TuneTable (DataStore.GetString (vehicle.resourceName + "Tune", string.Empty));
		vehicle.dialIn = dial;
		string[] colors = color.Split ('|');
		// Color is applied only when exactly three parts are present; otherwise the current color
		// stays.
		if (colors.Length == 3)
			vehicle.color = new Color (float.Parse(colors [0]), float.Parse (colors[1]), float.Parse (colors[2]));

		if (mods != string.Empty) {
			string[] split = mods.Split ('|');
			vehicle.modifications = new int[split.Length];
			vehicle.modificationStatus = new int[split.Length];

			for (int i = 0; i < split.Length; i++) {
				// load each into the array
				if (split[i].Length > 2) {
					string[] subsplit = split[i].Split (',');
					int id = int.Parse (subsplit [0]);
					vehicle.modifications[i] = id;
					if (subsplit [1] != "1") {
						vehicle.modificationStatus[i] = 0; // not installed
					} else {
						// Flags come from substring matches on the upper-cased name, checked in
						// this order, so a later match overrides an earlier one. Nitrous names map
						// 100 SHOT to stage 1, 150 SHOT to 2, TWO to 3 and THREE to 4.
						string n = Modification.Modifications [id].name.ToUpper ();
						if (n.Contains ("BLOWER")) {
							vehicle.hasBlower = true;
						}
						if (n.Contains ("NITROUS")) {
							vehicle.hasNitrous = true;
						}
						if (n.Contains ("TURBO")) {
							vehicle.hasTurbo = true;
						}
						if (n.Contains ("ZOOMIES")) {
							vehicle.hasZoomies = true;
						}
						if (n.Contains ("SIDE EXIT")) {
							vehicle.hasSideExit = true;
						}
						if (n.Contains ("WHEELIE")) {
							vehicle.hasWheelieBar = true;
						}
						if (n.Contains ("RADIALS")) {
							vehicle.tires = "Drag Radials";
						}
						if (n.Contains ("ET STREETS")) {
							vehicle.tires = "ET Streets";
						}
						if (n.Contains ("10.5")) {
							vehicle.tires = "10.5 Slicks";
						}
						if (n.Contains ("FULL SLICKS")) {
							vehicle.tires = "Full Slicks";
						}
						if (n.Contains ("STAGE 1")) {
							vehicle.powerAdderStage = 1;
						}
						if (n.Contains ("STAGE 2")) {
							vehicle.powerAdderStage = 2;
						}
						if (n.Contains ("STAGE 3")) {
							vehicle.powerAdderStage = 3;
						}
						if (n.Contains ("STAGE 4")) {
							vehicle.powerAdderStage = 4;
						}
						if (n.Contains ("100 SHOT")) {
							vehicle.powerAdderStage = 1;
						}
						if (n.Contains ("150 SHOT")) {
							vehicle.powerAdderStage = 2;
						}
						if (n.Contains ("TWO")) {
							vehicle.powerAdderStage = 3;
						}
						if (n.Contains ("THREE")) {
							vehicle.powerAdderStage = 4;
						}
						if (n.Contains ("STOCK BLOCK") || n.Contains ("SMALL BLOCK") ) {
							vehicle.block = "Small Block";
						}
						if (n.Contains ("BIG BLOCK")) {
							vehicle.block = "Big Block";
						}
						vehicle.modificationStatus[i] = 1;
					}
				}
			}
		}
	}

	/// <summary>
	/// Street Tires or any unrecognized value give 1, Drag Radials 2, ET Streets 3, 10.5 Slicks 4,
	/// Full Slicks 5.
	/// </summary>
	public int TireType () {
		if (tires == "Drag Radials") {
			return 2;
		}
		if (tires == "ET Streets") {
			return 3;
		}
		if (tires == "10.5 Slicks") {
			return 4;
		}
		if (tires == "Full Slicks") {
			return 5;
		}
		return 1;
	}

	public int BlockType () {
		// Any block other than Small Block counts as 2.
		if (this.block == "Small Block") {
			return 1;
		}
		return 2;
	}

	public int ComboType () {
		// 1 for naturally aspirated, 2 for any power adder.
		if (PowerAdder == "Naturally Aspirated") {
			return 1;
		}
		return 2;
	}

	public string Serialized () {
		// Reloads from DataStore first, so the string reflects saved state and replaces unsaved
		// in-memory changes.
		LoadUserData ();
		string data = string.Empty;
		// add color
		data = color.r.ToString () + "," + color.g.ToString () + "," + color.b.ToString ();
		data += "|";
		// hasBlower
		data += hasBlower.ToString ();
		data += "|";
		// hasNitrous
		data += hasNitrous.ToString ();
		data += "|";
		// hasTurbo
		data += hasTurbo.ToString ();
		data += "|";

		data += hasWheelieBar.ToString ();
		data += "|";
		// tire type
		data += tires;
		data += "|";

		// power adder type
		data += PowerAdder;
		data += "|";
		data += HoodName;

		data += "|";
		data += WheelsetID;

		data += "|";
		data += SpoilerName;
		data += "|";

		data += hasZoomies.ToString ();
		data += "|";
		data += hasSideExit.ToString ();

		data += "|";
		data += BlockType ().ToString ();
		return data;
	}

	/// <summary>
	/// Recomputed from installed modifications on each save and read back from storage on load.
	/// </summary>
	public string HoodName {
		get;
		set;
	}

	public string WheelsetID {
		get;
		set;
	}

	public string SpoilerName {
		get;
		set;
	}

	/// <summary>
	/// Turbo overrides nitrous, which overrides blower.
	/// </summary>
	public string PowerAdder {
		get {
			string r = "Naturally Aspirated";
			if (hasBlower) {
				r = "Blown";
			}
			if (hasNitrous) {
				r = "Nitrous";
			}
			if (hasTurbo) {
				r = "Turbo";
			}
			return r;
		}
	}

	public static Vehicle GetByResourceName (string resourceName) {
		foreach (Vehicle vehicle in vehicles) {
			// Matches resource names regardless of case and reloads that vehicle's stored data
			// before returning it; returns null when no entry matches.
			if (vehicle.resourceName.ToLower() == resourceName.ToLower()) {
				LoadUserData(vehicle);
				return vehicle;
			}
		}
		return null;
	}
}
