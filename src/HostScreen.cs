/*
 * Collects the settings for hosting a multiplayer race and builds it. Lane, location, tree,
 * distance, race type, privacy, tire and combo rules each have a chooser that sets a field and
 * toggles its paired buttons through UIUtility.SetState. HostNow builds a MultiplayerRace from
 * these fields and passes it to MultiplayerManager.CreateRace. Start applies the defaults once,
 * while OnEnable runs on every opening, sets the title and panels from raceType, and may override
 * the combo and wager choices. The wager moves in tiered steps, and both raising it and hosting
 * require the amount to be covered by cash or by its gold equivalent.
 */
using UnityEngine;

public class HostScreen : MonoBehaviour {    
    public UIButton left;
    public UIButton right;
	public UIButton city;
	public UIButton world;
	public UIButton warhouse;
	public UIButton cityCenter;
	public UIButton proTree;
	public UIButton fullTree;
	public UIButton distance1320;
	public UIButton distance660;
	public UIButton customDial;
	public UIButton index590;
	public UIButton index890;
	public UIButton typeNormal;
	public UIButton typeGrudge;
	public UIButton privateRace;
	public UIButton publicRace;
	public UIButton comboAllMotor;
	public UIButton comboAny;
	public UIButton tiresAny;
	public UIButton tiresCurrent;
	public UILabel tiresCurrentLabel;
	public GameObject bracketOptions;
	public GameObject headsUpOptions;
    public UILabel wager;
	public UILabel title;
		
	/// <summary>
	/// Chooser ids: city 1, world 6, city centre 7, warehouse 8.
	/// </summary>
	public int locationID = 1;
	
	/// <summary>
	/// A wager of 0 means a friendly race and shows as "Friendly".
	/// </summary>
	int currentWager = 100;
	bool wagerValid = true;
	
	/// <summary>
	/// Read by OnEnable, so it is set before the screen opens; the chooser buttons then change it,
	/// and HostNow sends it as it stands.
	/// </summary>
	public MultiplayerRaceType raceType;
	
	/// <summary>
	/// 0 is the left lane, 1 the right.
	/// </summary>
	public int lane;
	
	/// <summary>
	/// Distance in feet, either 1320 or 660.
	/// </summary>
	int distance = 1320;
	public bool racePrivate;
	/// <summary>
	/// 0 means any tires; otherwise the current vehicle's tire code.
	/// </summary>
	public int tireType;
	/// <summary>
	/// 1 means all-motor only, 0 means any combo.
	/// </summary>
	public int comboType;
	
	TreeType treeType;
    
	// Use this for initialization
	void Start () {	
        // On first activation Unity calls OnEnable before Start, so these defaults land after
        // OnEnable's choices; none of them changes raceType.
        DisplayWager();
		ChooseLeft();
		ChooseCity();
		ChooseFull();
		Choose1320();
		ChooseAnyCombo();
		ChooseTireAny();
	}
	
	void OnEnable() {
		print ("RaceType in Enable: " + raceType.ToString());
		
		switch (raceType)
		{
		// Bracket races force custom dial and a full tree; the index types only set the title.
		case MultiplayerRaceType.BRACKET:
			title.text = "Host Bracket Race";
			bracketOptions.SetActive(true);		
			headsUpOptions.SetActive(false);							
			ChooseCustomDial();
			ChooseFull();
			break;
		case MultiplayerRaceType.GRUDGE:
			title.text = "Host Grudge Race";
			bracketOptions.SetActive(false);
			headsUpOptions.SetActive(true);
			ChooseGrudgeRace();
			break;
		case MultiplayerRaceType.HEADS_UP:
			title.text = "Host Heads Up Race";
			bracketOptions.SetActive(false);
			headsUpOptions.SetActive(true);
			ChooseNormalRace();
			break;
		case MultiplayerRaceType.INDEX1050:
			title.text = "Host 10.50 Index Race";
			break;
		case MultiplayerRaceType.INDEX590:
			title.text = "Host 5.90 Index Race";
			break;
		case MultiplayerRaceType.INDEX890:
			title.text = "Host 8.90 Index Race";
			break;
		default:
			break;		
		}
		
		tiresCurrentLabel.text = GameState.CurrentVehicle.tires;
		
		// For vehicles whose combo type is not 1, the all-motor button is disabled and any combo
		// is forced.
		if (GameState.CurrentVehicle.ComboType() != 1) {
			comboAllMotor.enabled = false;
			ChooseAnyCombo();
		}
		
		// A wager covered by neither cash nor gold resets to friendly.
		if (currentWager > GameState.Cash && Utility.CashCostToGoldCost(currentWager) > GameState.Gold)
			{
				currentWager = 0;
            	DisplayWager();
        	}
		
		// Each opening starts the race as public.
		SetPublic();
		
		print ("RaceType in Enable: " + raceType.ToString());
	}
	
	public void ChooseAllMotor () {
		UIUtility.SetState(comboAny, false);
		UIUtility.SetState(comboAllMotor, true);

		comboType = 1;
	}
	
	public void ChooseAnyCombo () {
		UIUtility.SetState(comboAny, true);
		UIUtility.SetState(comboAllMotor, false);
		
		comboType = 0;
	}
	
	public void ClearTires () {
		UIUtility.SetState(tiresAny, false);
		UIUtility.SetState(tiresCurrent, false);
	}
	
	public void ChooseTireAny () {
		ClearTires();
		UIUtility.SetState(tiresAny, true);
		tireType = 0;
	}
	
	public void ChooseTireCurrent () {
		ClearTires();
		UIUtility.SetState(tiresCurrent, true);
		tireType = GameState.CurrentVehicle.TireType();
	}
	
	public void SetPrivate () {
		racePrivate = true;
		UIUtility.SetState(privateRace, true);
		UIUtility.SetState(publicRace, false);
	}

	public void SetPublic () {
		racePrivate = false;
		UIUtility.SetState(privateRace, false);
		UIUtility.SetState(publicRace, true);
	}

	public void ClearLocation () {
		UIUtility.SetState(city, false);
		UIUtility.SetState(world, false);
		UIUtility.SetState(warhouse, false);
		UIUtility.SetState(cityCenter, false);
	}
	
	public void ChooseCity () {
		ClearLocation();
		UIUtility.SetState(city, true);
		locationID = 1;
	}

	public void ChooseCustomDial () {
		UIUtility.SetState(customDial, true);
		UIUtility.SetState(index590, false);
		UIUtility.SetState(index890, false);
		
		raceType = MultiplayerRaceType.BRACKET;
	}
	
	public void Choose590Index () {
		UIUtility.SetState(customDial, false);
		UIUtility.SetState(index590, true);
		UIUtility.SetState(index890, false);
		
		raceType = MultiplayerRaceType.INDEX590;
	}
	
	public void Choose890Index () {
		UIUtility.SetState(customDial, false);
		UIUtility.SetState(index590, false);
		UIUtility.SetState(index890, true);
		
		raceType = MultiplayerRaceType.INDEX890;
	}
	
	public void ChooseNormalRace () {
		UIUtility.SetState(typeNormal, true);
		UIUtility.SetState(typeGrudge, false);
		
		raceType = MultiplayerRaceType.HEADS_UP;
	}
	
	public void ChooseGrudgeRace () {
		UIUtility.SetState(typeNormal, false);
		UIUtility.SetState(typeGrudge, true);
		
		raceType = MultiplayerRaceType.GRUDGE;
	}

	public void ChoosePro () {
		// Bracket races keep the full tree; a pro tree request is ignored.
		if(raceType == MultiplayerRaceType.BRACKET)
		   return;
		
		UIUtility.SetState(proTree, true);
		UIUtility.SetState(fullTree, false);
		treeType = TreeType.PRO;
	}
	
	public void Choose1320 () {
		distance = 1320;
		UIUtility.SetState(distance1320, true);
		UIUtility.SetState(distance660, false);
		
	}
	
	public void Choose660 () {
		distance = 660;
		UIUtility.SetState(distance1320, false);
		UIUtility.SetState(distance660, true);
	}
	
	public void ChooseFull () {
		UIUtility.SetState(proTree, false);
		UIUtility.SetState(fullTree, true);
		treeType = TreeType.FULL;
	}
	
	public void ChooseWorld () {
		ClearLocation();
		UIUtility.SetState(world, true);
		locationID = 6;
	}
	
	public void ChooseWarehouse () {
		ClearLocation();
		UIUtility.SetState(warhouse, true);
		locationID = 8;
	}
	
	public void ChooseCityCenter () {
		ClearLocation();
		UIUtility.SetState(cityCenter, true);
		locationID = 7;
	}
	
	public void ChooseLeft () {
		UIUtility.SetState(left, true);
		UIUtility.SetState(right, false);
		lane = 0;
	}
	
	public void ChooseRight () {
		UIUtility.SetState(right, true);
		UIUtility.SetState(left, false);
		lane = 1;
	}
	
    public void IncrementWager() {
        int newWager = currentWager;
        
        // You may only increment if you don't spend more than your cash or
        // if you are willing to spend the gold
        if (currentWager.ToString().Length <= 3) {
            newWager += 100;
        }
        else {
            if (currentWager < 2000) {
                newWager += 200;
            }
            else if (currentWager < 5000) {
                newWager += 500;
            }
            else if (currentWager < 10000) {
                newWager += 1000;
            }
            else if (currentWager < 20000) {
                newWager += 2000;
            }
            else if (currentWager < 50000) {
                newWager += 10000;
            }
            else {
                newWager += 20000;
            }           
        }
        
        // An unaffordable step leaves the wager unchanged, but it is still redisplayed.
        if (newWager <= GameState.Cash || Utility.CashCostToGoldCost(newWager) <= GameState.Gold) {
            currentWager = newWager;
        }
        
        DisplayWager();
    }
    
    private void DisplayWager() {
        // Keeps the value non-negative before formatting.
        currentWager = Mathf.Abs(currentWager);
        if (currentWager > 0) {
            // "$0,0" turns 2500 into "$2,500".
            wager.text = currentWager.ToString("$0,0");
        }
        else {
            wager.text = "Friendly";
        }
    }
    
    public void CheckWager() {
        // A friendly race is always valid.
        if (wager.text == "Friendly") {
			wagerValid = true;
            return;
        }
        
				
		// Zeroed first, so a failed parse leaves the wager at 0.
		currentWager = 0;
        try {
            string wagerTemp = wager.text;			
			// Strips display formatting, so "$2,500" parses as 2500; any other text makes
			// int.Parse throw, which the catch marks invalid.
			wagerTemp = wagerTemp.Replace("|", string.Empty);
			wagerTemp = wagerTemp.Replace(",", string.Empty);
			wagerTemp = wagerTemp.Replace("$", string.Empty);			
			
			currentWager = int.Parse(wagerTemp);		
            DisplayWager();

            if (currentWager <= GameState.Cash || Utility.CashCostToGoldCost(currentWager) <= GameState.Gold)
            {
                wagerValid = true;
            }
            else
            {
                wagerValid = false;
            }
        }
        catch {
            wagerValid = false;			
        }
        
        if (!wagerValid) {
            UIController.Instance.PopMessage("Invalid wager amount");
        }
    }
    
    public void DecrementWager() {
        // Values below 100 snap to 0, which is friendly.
        if (currentWager < 100) {
            currentWager = 0;
        }
        else {
            // The step is chosen from the current value, so it does not always undo an increment.
            // Example: 1800 up gives 2000, but 2000 down gives 1500.
            if (currentWager.ToString().Length <= 3) {
                currentWager -= 100;
            }
            else {
                if (currentWager < 2000) {
                    currentWager -= 200;
                }
                else if (currentWager < 5000) {
                    currentWager -= 500;
                }
                else if (currentWager < 10000) {
                    currentWager -= 1000;
                }
                else if (currentWager < 20000) {
                    currentWager -= 2000;
                }
                else if (currentWager < 50000) {
                    currentWager -= 10000;
                }
                else {
                    currentWager -= 20000;
                }
            }        
        }
        
        DisplayWager();
    }

	public void HostNow () {
		print ("Race type: " + raceType.ToString());
		
		// Re-reads the label so that the amount sent is parsed and checked for affordability.
		CheckWager();
		
		if (wagerValid) {
			
		    print ("Race type: " + raceType.ToString());			
			MultiplayerRace race = new MultiplayerRace(GameState.RacerName,
	                                                   0.0f, 
	                                                   this.currentWager, 
	                                                   GameState.CurrentVehicle.PowerAdder,
	                                                   GameState.CurrentVehicle.tires,
	                                                   raceType, string.Empty, treeType, lane, tireType, comboType, 0);
			
			race.SetDistanceInFeet(distance);
			print ("Distance in HostNow: " + distance);
			
			// A private race only needs a non-empty password, since EnterPINScreen joins races by
			// a non-empty password match.
			if (racePrivate)
				race.password = "SETIT";
			
			race.locationID = locationID;
			
	        print ("Just before create race: " + raceType);
			MultiplayerManager.Instance.CreateRace(race);
		}
	}
}
