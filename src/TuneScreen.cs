/*
 * Tuning screen for the current vehicle, with sub-screens chosen by name, sliders for gearing,
 * launch, engine and rear suspension, and purchase overlays. OnEnable looks up three modifications
 * by name and shows a blocking overlay over each section whose modification is not installed. The
 * buy methods charge through Purchase and hide those overlays on success. LoadTune copies the
 * vehicle's stored TuneTable into the sliders, while SaveTune builds a new TuneTable from them and
 * saves the vehicle. BuyTune and ClearTune replace the tune with a generated or default one, then
 * reload the sliders.
 */
using UnityEngine;

public class TuneScreen : ScreenController
{
    /// <summary>
    /// Assigned in OnEnable, so it refers to the most recently enabled instance.
    /// </summary>
    public static TuneScreen Instance;

    public GameObject[] screens;

    #region custom tune

    public TuningSlider firstRatio;
    public TuningSlider secondRatio;
    public TuningSlider thirdRatio;
    public TuningSlider fourthRatio;
    public TuningSlider fifthRatio;
    public TuningSlider sixthRatio;
    public TuningSlider rearRatio;
    public TuningSlider launchRPM;
    public TuningSlider revLimiter;
    public TuningSlider wheelieBarHeight;
    public TuningSlider tirePSI;
    public TuningSlider fuelRate;
    public TuningSlider ignitionTiming;
    public TuningSlider rearRebound;
    public TuningSlider rearCompression;
    public TuningSlider rearTravel;
    public TuningSlider rearStiffness;
    public TuningSlider shiftLight;
    public UILabel clearTuneLabel;

    /// <summary>
    /// First-tap state of the two-tap confirmation in ClearTune. It stays set until a second tap
    /// actually clears the tune.
    /// </summary>
    public bool reallyClearTune = false;
    #endregion
    public UILabel customeTuneCashCost;
    public UILabel customeTuneGoldCost;

    #region modifications

    public GameObject transmissionBlock;
    public GameObject suspensionBlock;
    public GameObject launchBlock;
    public GameObject mechanicBlock;
    public GameObject fuelBlock;

    /// <summary>
    /// Resolved by name in OnEnable. The block and buy methods dereference these, so they rely on
    /// OnEnable having run first.
    /// </summary>
    Modification transmissionModification;
    Modification suspensionModification;
    Modification launchModification;
    #endregion

    void OnEnable()
    {
        Instance = this;
        this.ShowScreen("Drivetrain");
        transmissionModification = Modification.GetByName("Adjustable Transmission");
        suspensionModification = Modification.GetByName("Adjustable Suspension");
        launchModification = Modification.GetByName("Adjustable Computer");
        
        ApplyBlock(transmissionModification,transmissionBlock);
        ApplyBlock(suspensionModification,suspensionBlock);
        ApplyBlock(launchModification,launchBlock);
        // The fuel section is gated by the same modification as the launch section, so both
        // overlays follow one purchase, as BuyLaunch also shows.
        ApplyBlock(launchModification,fuelBlock);
        // The custom tune price is 5000 after the member discount, shown both as cash and as its
        // gold equivalent. BuyTune charges the same discounted amount.
        this.customeTuneCashCost.text = Utility.MemberDiscount(5000).ToString("$0,0");
        this.customeTuneGoldCost.text = Utility.CashCostToGoldCost(Utility.MemberDiscount(5000)).ToString();
    }
	
	public void ApplyMechanicBlock()
	{
		// The mechanic overlay is hidden only when the vehicle has all three modifications. This
		// check uses HasModification, whereas ApplyBlock uses HasModificationInstalled.
		if(GameState.CurrentVehicle.HasModification(this.transmissionModification.id)  &&  GameState.CurrentVehicle.HasModification(this.suspensionModification.id)  &&  GameState.CurrentVehicle.HasModification(this.launchModification.id) )
        {
            this.mechanicBlock.SetActive(false);
        }
        else
        {
            this.mechanicBlock.SetActive(true);
        }
	}

    void OnStart()
    {
			
    }
    public void ApplyBlock(Modification modification, GameObject block)
    {
        // A hidden overlay means the section is usable. The overlay is shown whenever the
        // modification is not installed.
        if(GameState.CurrentVehicle.HasModificationInstalled(modification.id))
        {
            block.SetActive(false);
            Debug.Log(block.name + " is installed");
        }
        else
        {
            block.SetActive(true);
            Debug.Log(block.name + " is not installed");
        }
    }
    public void BuyModification(Modification modification, GameObject block, GameObject block2 = null)
    {
        // Only SUCCESS and INSUFFICIENT_FUNDS are handled, so any other status leaves the overlays
        // and the vehicle unchanged. On success the overlays are hidden even when there is no
        // current vehicle to receive the modification.
        PurchaseStatus status = Purchase.Item(modification.cost);
        if(status==PurchaseStatus.SUCCESS)
        {
            if(GameState.CurrentVehicle!=null)
            {
                GameState.CurrentVehicle.AddModification(modification.id, true);
            }
            block.SetActive(false);
            if(block2 != null)
            {
                block2.SetActive(false);
            }
        }
        else if(status==PurchaseStatus.INSUFFICIENT_FUNDS)
        {
            UIController.Instance.BuyGold();
        }
    }
    public void BuyTransmission()
    {
        BuyModification(this.transmissionModification, this.transmissionBlock);
    }
    public void BuySuspension()
    {
        BuyModification(this.suspensionModification, this.suspensionBlock);
    }
    public void BuyLaunch()
    {
        BuyModification(this.launchModification, this.launchBlock, this.fuelBlock);
    }

    public void LoadTune()
    {
        // Refreshes the vehicle's user data before its tune is read into the sliders.
        GameState.CurrentVehicle.LoadUserData();

        TuneTable tune = GameState.CurrentVehicle.tune;
        this.firstRatio.Value = tune.firstRatio;
        this.secondRatio.Value = tune.secondRatio;
        this.thirdRatio.Value = tune.thirdRatio;
        this.fourthRatio.Value = tune.fourthRatio;
        this.fifthRatio.Value = tune.fifthRatio;
        this.sixthRatio.Value = tune.sixthRatio;
        this.rearRatio.Value = tune.rearRatio;
        this.launchRPM.Value = tune.launchRPM;
        this.revLimiter.Value = tune.maxRPM;
        this.tirePSI.Value = tune.tirePSI;
        this.fuelRate.Value = tune.fuelRate;
        this.ignitionTiming.Value = tune.ignitionTiming;
        this.rearRebound.Value = tune.rearRebound;
        this.rearCompression.Value = tune.rearCompression;
        this.rearTravel.Value = tune.rearTravel;
        this.rearStiffness.Value = tune.rearStiffness;
        this.shiftLight.Value = tune.shiftLight;
        this.wheelieBarHeight.Value = tune.wheelieBarHeight;

    }

    public override void ShowScreen(string name)
    {
        foreach(GameObject screen in this.screens)
        {
			// Asking for the Help screen refreshes the mechanic overlay while the screens are
			// being switched.
			if(name=="Help")
			{
				this.ApplyMechanicBlock();
			}
			
            if(screen.name==name)
            {
                screen.SetActive(true);
            }
            else
            {
                screen.SetActive(false);
            }
        }
    }

    public void BuyTune()
    {
        PurchaseStatus status = Purchase.Item(Utility.MemberDiscount(5000));

        if (status == PurchaseStatus.SUCCESS)
        {
            Debug.Log("Getting tune for power level: " + GameState.CurrentVehicle.TotalPower);
            // The generated tune depends only on the vehicle's total power. It replaces the whole
            // tune, is saved, and is then pushed into the sliders by LoadTune.
            GameState.CurrentVehicle.tune = TuneTable.GetTune(GameState.CurrentVehicle.TotalPower);
            GameState.CurrentVehicle.Save();
            this.LoadTune();
            UIController.Instance.PopMessage("Tune has been applied. Good luck!");
        }
        else if (status == PurchaseStatus.INSUFFICIENT_FUNDS)
        {
            UIController.Instance.BuyGold(true);
        }
        else
        {
            UIController.Instance.PopMessage("There was an error :(");
        }
    }
	
	public void ClearTune()
	{
		// The first call only warns and arms the flag. The second call builds a TuneTable from
		// LoadDefaults, saves it, reloads the sliders and disarms the flag.
		if(reallyClearTune)
		{
			TuneTable tune = new TuneTable();
			tune.LoadDefaults();
			GameState.CurrentVehicle.tune = tune;
			GameState.CurrentVehicle.Save();
			this.LoadTune();
            reallyClearTune = false;
            clearTuneLabel.text = "Stock Tune";
            UIController.Instance.PopMessage("Tune reverted to stock!");
		}
		else
		{
			UIController.Instance.PopMessage("Doing this will revert the tune back to stock! After tapping \"OK\" you must tap the clear button again to confirm this is really what you want to do!");
            clearTuneLabel.text = "Tap again to confirm.";
            this.reallyClearTune = true;
		}
	}

    public void SaveTune()
    {
        TuneTable tune = new TuneTable();
        tune.firstRatio = this.firstRatio.Value;
        tune.secondRatio = this.secondRatio.Value;
        tune.thirdRatio = this.thirdRatio.Value;
        tune.fourthRatio = this.fourthRatio.Value;
        tune.fifthRatio = this.fifthRatio.Value;
        tune.sixthRatio = this.sixthRatio.Value;
        tune.rearRatio = this.rearRatio.Value;
        // Integer fields are rounded differently. Mathf.RoundToInt rounds halves to even, so a
        // launch RPM of 4500.5 becomes 4500. Ignition timing and fuel rate below round halves away
        // from zero, so 2.5 becomes 3.
        tune.launchRPM = Mathf.RoundToInt(this.launchRPM.Value);
        tune.maxRPM = this.revLimiter.Value;
        tune.tirePSI = this.tirePSI.Value;
        tune.rearRebound = this.rearRebound.Value;
        tune.rearCompression = this.rearCompression.Value;
        tune.rearTravel = this.rearTravel.Value;
        tune.rearStiffness = this.rearStiffness.Value;
        tune.ignitionTiming = (int)System.Math.Round(this.ignitionTiming.Value, System.MidpointRounding.AwayFromZero);
        tune.fuelRate = (int)System.Math.Round(this.fuelRate.Value, System.MidpointRounding.AwayFromZero);

        tune.shiftLight = Mathf.RoundToInt(this.shiftLight.Value);
        tune.wheelieBarHeight = this.wheelieBarHeight.Value;

        // The new table replaces the vehicle's tune wholesale and is persisted immediately by
        // Save.
        GameState.CurrentVehicle.tune = tune;
        GameState.CurrentVehicle.Save();

        Debug.Log("Saved PSI: " + GameState.CurrentVehicle.tune.tirePSI);
 
    }

    // Update is called once per frame
    void Update()
    {

    }
}
