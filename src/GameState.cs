/*
 * Central static store of player state: currencies, dyno runs, settings flags, career progress and
 * per-vehicle wear, most of it read from and written straight to DataStore on every access rather
 * than cached. Cash, gold, rep and dyno balances are each stored beside a check string from
 * Utility.MD5, written together by a private Set method and verified with Utility.HashMatch on
 * read, where a mismatch reads as 0. The Add and Spend methods read the verified getter, adjust
 * the value and write it back through the matching Set method. For the three currencies that
 * method also calls UIController.Instance.RefreshBalances. The static constructor runs before
 * first use and seeds a fresh install.
 */
using UnityEngine;

public class GameState
{
    public const int MAX_POWER 		= 1650;
	public const int MAX_GRIP 		= 5;
	public const int MAX_WEIGHT 	= 1200;
	public const int MAX_STRENGTH 	= 96;
    public const int TUNE_PAYOUT    = 100;
    public const int MIN_WEIGHT     = 880;
    public const int FREE_DYNO_RUNS = 5;
    public const int COST_EXPRESS_SERVICE = 200;

    /// <summary>
    /// Kept only in memory, so it starts at 0 each launch, unlike RaceCount which persists through
    /// DataStore.
    /// </summary>
    public static int sessionRaceCount;
    
    public static Race currentRace;
    /// <summary>
    /// Cache behind CurrentVehicle; its getter refreshes it whenever the stored vehicle name
    /// changes.
    /// </summary>
    private static Vehicle currentVehicle;

    public static Vehicle CurrentHiredGunVehicle; 
    public static bool isIOS
    {
        get
        {
            return false;
        }
    }

    public static int DynoBalance
    {
        get
        {
            bool legitCheck = true;

            // -1 is the sentinel for a balance that was never stored.
            int dynoBalance = DataStore.GetInt("DynoBalance", -1);

            try
            {
                // A stored balance whose check fails is discarded, and legitCheck is cleared so
                // the balance falls to 0 below instead of being refilled with free runs. An
                // exception while checking returns 0 without writing anything.
                if (dynoBalance != -1 && !Utility.HashMatch(dynoBalance.ToString(), DataStore.GetString("DynoCheck")))
                {
                    legitCheck = false;
                    dynoBalance = -1;
                }
            }
            catch
            {
                return 0;
            }
            if (dynoBalance == -1 && legitCheck)
            {
                dynoBalance = FREE_DYNO_RUNS;
                if (IsMember && DataStore.GetInt("AppliedMemberDynoBonus", 0) == 0)
                {
                    dynoBalance += 5;
                    DataStore.SetInt("AppliedMemberDynoBonus", 1);
                }
            }
            if (dynoBalance == -1)
            {
                dynoBalance = 0;
            }

            // Every read writes the value and a fresh check back, so a reset or newly seeded
            // balance is persisted at once.
            SetDynoBalance(dynoBalance);
            return dynoBalance;
        }
    }
    public static void AddDynoRuns(int amount)
    {
        // Read-modify-write through DynoBalance, so a failed check becomes 0 + amount; no bounds
        // are applied here.
        SetDynoBalance(GameState.DynoBalance + amount);
    }
    public static void SpendDyno()
    {
        SetDynoBalance(GameState.DynoBalance - 1);
    }
    private static void SetDynoBalance(int balance)
    {
        // Value and check are always written as a pair. Changing DynoBalance without DynoCheck
        // would make the next read see a mismatch and drop to 0.
        DataStore.SetInt("DynoBalance", balance);
        DataStore.SetString("DynoCheck", Utility.MD5(balance.ToString()));
    }
    public static bool isAmazon
    {
        get
        {
            // Requires UIController.Instance to exist when read.
            return UIController.Instance.isAmazon;
        }
    }

	public static bool EnableGooglePlay
	{
		get 
		{
			// Only a stored 1 reads as true; enabled when never set.
			return DataStore.GetInt("EnableGooglePlay", 1) == 1 ? true : false;
		}
		set 
		{
			DataStore.SetInt("EnableGooglePlay", value ? 1 : 0);
		}
	}

	public static bool EnableSound
	{
		get 
		{
			return DataStore.GetInt("EnableSound", 1) == 1 ? true : false;
		}
		set 
		{
			DataStore.SetInt("EnableSound", value ? 1 : 0);
		}
	}

	public static bool EnableErrorLogging
	{
		get 
		{
			// Off by default, unlike sound, ads and Google Play.
			return DataStore.GetInt("EnableErrorLogging", 0) == 1 ? true : false;
		}
		set 
		{
			DataStore.SetInt("EnableErrorLogging", value ? 1 : 0);
		}
	}

	public static bool EnableEveryplay
	{
		get 
		{
			return DataStore.GetInt("EnableEveryplay", 0) == 1 ? true : false;
		}
		set 
		{
			DataStore.SetInt("EnableEveryplay", value ? 1 : 0);
		}
	}

	public static bool EnableAds
	{
		get 
		{
			return DataStore.GetInt("EnableAds", 1) == 1 ? true : false;
		}
		set 
		{
			DataStore.SetInt("EnableAds", value ? 1 : 0);
		}
	}

	public static bool EnableVideoAds
	{
		get 
		{
			
			// Members never get video ads, and turning EnableAds off turns these off too; there is
			// no setter.
			if (IsMember || EnableAds == false)
					return false;
			return true;
		}
	}

	/// <summary>
	/// Held in memory only; nothing here persists it.
	/// </summary>
	private static MultiplayerRace[] _multiplayerRaces;
	public static MultiplayerRace[] MultiplayerRaces
	{
		get 
		{
			return _multiplayerRaces;
		}
		set 
		{
			_multiplayerRaces = value;
		}
	}

	public static int RaceCount
	{
		get 
		{
			return DataStore.GetInt("RaceCount", 0);
		}
		set 
		{
			DataStore.SetInt("RaceCount", value);
		}
	}

	private static string _racerName = "Guest";
	public static string RacerName
	{
		get 
		{
			// Resets the field to "Guest" on every read and uses it only as the default when no
			// name is stored.
			_racerName = "Guest";
			return DataStore.GetString("RacerName", _racerName);
		}
		set 
		{
			// Each new name is written to the Unity log before being stored.
			Debug.Log(value);
			DataStore.SetString("RacerName", value);
		}
	}

	public static bool IsMultiplayer
	{
		get 
		{
			// currentRace must be assigned first; a null race throws NullReferenceException.
			return currentRace.type == RaceType.MULTIPLAYER;
		}
	}

	public static bool googlePlayReady = false;
	public static bool googlePlayLoggedIn = false;

	/// <summary>
	/// Runs once, before the first access to any GameState member.
	/// </summary>
	static GameState()
	{
		// FirstLoad defaults to 1, so only an install that has never written it takes this branch.
		// It wipes every DataStore key, then grants 21000 cash and 0 gold with matching checks.
		if (DataStore.GetInt("FirstLoad", 1) == 1)
		{
			Debug.Log("First load of game. Clearing prefs.");
			DataStore.Clear();
			DataStore.SetInt("FirstLoad", 0);
			SetCashBalance(21000);
			SetGoldBalance(0);
		}

		int totalLoads = DataStore.GetInt("TotalLoads", 0);
		totalLoads++;
		DataStore.SetInt("TotalLoads", totalLoads);

		// Gold and Cash read 0 on a failed check, so only a verified negative balance reaches
		// these branches and is reset to 0.
		if (Gold < 0)
		{
			SetGoldBalance(0);
		}
		if (Cash < 0)
		{
			SetCashBalance(0);
		}

		// Skipped when no UIController instance exists yet.
		if (UIController.Instance != null)
		{
			UIController.Instance.RefreshBalances();
		}
	}
		
	
    public static bool IsMember
	{
		get 
		{
			return DataStore.GetInt("IsMember", 0) == 1 ? true : false;
		}
		set 
		{
			DataStore.SetInt("IsMember", (value ? 1 : 0));
		}
	}

	public static int CareerProgress
	{
		get
		{
			// A new career starts at 1.
			return DataStore.GetInt("CareerProgress", 1);
		}
		set
		{
			DataStore.SetInt("CareerProgress", value);
		}
	}

	public static int EngineState
	{
		get
		{
            if (CurrentVehicle == null)
                return 0;
			// Wear is stored per vehicle under its resourceName as 0 to 20, where 20 is the unworn
			// default. Stored values outside that range are clamped on read, and the getter
			// returns 0 when there is no current vehicle.
			int statePercentage = DataStore.GetInt(CurrentVehicle.resourceName + "_EngineState", 20);
			return Mathf.Clamp(statePercentage, 0, 20);
		}
		set
		{
			// Clamped to 0..20 before storing. Unlike the getter, the setter needs a current
			// vehicle.
			DataStore.SetInt(CurrentVehicle.resourceName + "_EngineState", Mathf.Clamp(value, 0, 20));
		}
	}

	public static int TireState
	{
		get
		{
            if (CurrentVehicle == null)
                return 0;
            int statePercentage = DataStore.GetInt(CurrentVehicle.resourceName + "_TireState", 20);
			return Mathf.Clamp(statePercentage, 0, 20);
		}
		set
		{
			DataStore.SetInt(CurrentVehicle.resourceName + "_TireState", Mathf.Clamp(value, 0, 20));
		}
	}
	public static int RepairCosts
	{
		get 
		{
            if (CurrentVehicle == null)
                return 0;
            // Sums the two 0.8..1.0 percentages and scales by 100, giving 160 when both states are
            // 0 and 200 when both are 20.
            float currentEngineTireStatePercentage = (TireStatePercentage + EngineStatePercentage) * 100;
            // Power is bucketed in steps of 300. TotalPower 1000 gives round(3.33) = 3, times 4 is
            // 12, which the remap below turns into 8. Products not listed, 0 or 20 and up, pass
            // through unchanged.
            float multiplier = (Mathf.RoundToInt(CurrentVehicle.TotalPower / 300.0f) * 4);

            if (multiplier == 4)
                multiplier = 1;
            if (multiplier == 8)
                multiplier = 4;
            if (multiplier == 12)
                multiplier = 8;
            if (multiplier == 16)
                multiplier = 14;

			// Each band caps the cost, and the multiplier can only bring it below the cap. With
			// both states at 17 the sum is 194, which falls in the >190 band, so the car above
			// pays min(120*8, 120) = 120. Both states at 20 cost nothing, and anything under 165
			// costs at most 1000.
			if (currentEngineTireStatePercentage == 200) 
			{
				return 0;
			}
            else if (currentEngineTireStatePercentage > 195)
            {
                return Mathf.Min(100 * (int)multiplier, 100);
            }
            else if (currentEngineTireStatePercentage > 190) {
                return Mathf.Min(120 * (int)multiplier, 120);
            }
            else if (currentEngineTireStatePercentage > 185)
            {
                return Mathf.Min(150 * (int)multiplier, 200);
            }
            else if (currentEngineTireStatePercentage > 180)
            {
                return Mathf.Min(160 * (int)multiplier, 300);
            }
            else if (currentEngineTireStatePercentage > 175)
            {
                return Mathf.Min(200 * (int)multiplier, 400);
            }
            else if (currentEngineTireStatePercentage > 170)
            {
                return Mathf.Min(200 * (int)multiplier, 600);
            }
            else if (currentEngineTireStatePercentage > 165)
            {
                return Mathf.Min(200 * (int)multiplier, 800);
            }
            return Mathf.Min(200 * (int)multiplier, 1000);
		}
	}
	public static float TireStatePercentage
	{
		get 
		{
			// Maps TireState 0..20 to 0.80..1.00; a state of 10 gives 0.90.
			return ((80 + TireState) / 100.0f);
		}
	}
	public static float EngineStatePercentage
	{
		get 
		{
			return ((80 + EngineState) / 100.0f);
		}
	}

	public static Vehicle CurrentVehicle
	{
		get 
		{ 
			// Reloads when nothing is cached or the stored name differs from the cached vehicle's,
			// so the setter, which writes only to DataStore, takes effect on the next read. A
			// lookup that returns null leaves the cache empty and is repeated on each read.
			if (currentVehicle == null || DataStore.GetString("CurrentVehicle") != currentVehicle.resourceName)
			{
				currentVehicle = Vehicle.GetByResourceName(DataStore.GetString("CurrentVehicle"));
			}
			return currentVehicle;
		}
		set 
		{ 
			DataStore.SetString("CurrentVehicle", value.resourceName);
		}
	}

	public static int Rep
	{
		get 
		{
			// A store with neither a Rep value nor a check is seeded with 0 and its check, so the
			// match below passes.
			if (DataStore.GetInt("Rep", 0) == 0 && DataStore.GetString("RepCheck", string.Empty) == string.Empty)
			{
				SetRepBalance(0);
			}

			if (Utility.HashMatch(DataStore.GetInt("Rep").ToString(), DataStore.GetString("RepCheck")))
			{
				return DataStore.GetInt("Rep");
			}
			else
			{
				Debug.Log("REP CHECK DID NOT MATCH");
				// The stored value is left as it is; only the returned balance is 0.
				return 0;
			}
		}
	}

    public static int Gold
    {
        get 
		{
			if (DataStore.GetInt("Gold", 0) == 0 && DataStore.GetString("GoldCheck", string.Empty) == string.Empty)
			{
				SetGoldBalance(0);
			}

			if (Utility.HashMatch(DataStore.GetInt("Gold").ToString(), DataStore.GetString("GoldCheck")))
			{
				return DataStore.GetInt("Gold");
			}
			else
			{
				Debug.Log("GOLD CHECK DID NOT MATCH");
				return 0;
			}
        }
    }

    public static long Cash
    {
        get 
		{
			// Cash is held as a string so it fits a long. If no string exists yet, the int "Cash"
			// key is copied over without writing a check.
			if (DataStore.GetString("CashString", string.Empty) == string.Empty)
			{
				DataStore.SetString("CashString", DataStore.GetInt("Cash", 0).ToString());
			}

			try
			{
				if (Utility.HashMatch(DataStore.GetString("CashString"), DataStore.GetString("CashCheck")))
				{
					return long.Parse(DataStore.GetString("CashString"));
				}
				else
				{
					Debug.Log("CASH CHECK DID NOT MATCH");
				}
			}
			catch
			{
				// A CashString that long.Parse cannot read, or an exception from the check, yields
				// 0.
				return 0;
			}
			return 0;
        }
    }

    public static void AddCash(long amount)
    {
        // As with the other Add and Spend methods, a failed check becomes a base of 0, so the
        // balance is rewritten as amount with a fresh check.
        SetCashBalance(GameState.Cash + amount);
    }

    public static void AddRep()
    {
        SetRepBalance(GameState.Rep + 1);
    }

    public static void AddGold(int amount)
    {
        SetGoldBalance(GameState.Gold + amount);
    }

    public static void SpendCashOrGold(long amount)
    {
        // Cash is never partly used. When it falls short, the whole amount is converted by
        // Utility.CashCostToGoldCost, after a cast to int, and charged in gold.
        if (amount <= GameState.Cash)
        {
            GameState.SpendCash(amount);
        }
        else
        {
            GameState.SpendGold(Utility.CashCostToGoldCost((int)amount));
        }
    }

    public static void SpendCash(long amount)
    {
        SetCashBalance(GameState.Cash - amount);
    }

    public static void SpendGold(int amount)
    {
        SetGoldBalance(GameState.Gold - amount);
    }

    public static void Spend(int amount)
    {
        // Cash is used first, then gold if the converted cost fits. When neither covers the
        // amount, nothing is spent and nothing is reported.
        if (GameState.Cash >= amount)
        {
            GameState.SpendCash(amount);
        }
        else if (GameState.Gold >= Utility.CashCostToGoldCost(amount))
        {
			GameState.SpendGold(Utility.CashCostToGoldCost(amount));
		}
	}

    
    private static void SetCashBalance(long balance)
    {
        // Both keys are written together. RefreshBalances needs UIController.Instance to be
        // non-null.
        DataStore.SetString("CashString", balance.ToString());
        DataStore.SetString("CashCheck", Utility.MD5(balance.ToString()));
        UIController.Instance.RefreshBalances();
    }

    private static void SetGoldBalance(int balance)
    {
        // Gold is an int, so unlike cash it is stored with SetInt.
        DataStore.SetInt("Gold", balance);
        DataStore.SetString("GoldCheck", Utility.MD5(balance.ToString()));
        UIController.Instance.RefreshBalances();
    }

    private static void SetRepBalance(int balance)
    {
        DataStore.SetInt("Rep", balance);
        DataStore.SetString("RepCheck", Utility.MD5(balance.ToString()));
        UIController.Instance.RefreshBalances();
    }

    /// <summary>
    /// Held in memory only.
    /// </summary>
    public static int playerLaneIndex;
}
