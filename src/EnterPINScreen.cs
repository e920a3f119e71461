/*
 * Drives a keypad that builds a code of up to six characters and, on Done, uses it in one of three
 * ways. With isRemote set, the code goes to a server whose comma-separated reply grants gold,
 * cash, career level, ad removal, membership and dyno runs. With unlockingBeta set, a reply of "1"
 * unlocks the beta and stores a flag. Otherwise the code must match the password of a listed
 * multiplayer race, which is then joined. isRemote is checked first. Clear, run on every enable,
 * resets isRemote, and GameLocked switches to beta mode and hides the cancel button.
 */
using UnityEngine;
using System.Collections;

public class EnterPINScreen : MonoBehaviour {
		
	/// <summary>
	/// Set in Done before the coroutine that reads it is started.
	/// </summary>
	private string url = string.Empty;

	public UILabel current;
	public GameObject cancelButton;
	public bool isRemote = false;
	public bool unlockingBeta = false;
	
	/// <summary>
	/// Set in Start, and in OnEnable only while it is still null.
	/// </summary>
	public static EnterPINScreen Instance;
	
	// Use this for initialization
	void Start () {
		Instance = this;
	}
	
	public void OnEnable() {
		if (Instance == null) {
			Instance = this;
		}
		
		Clear();
	}
	
	public void GameLocked() {
		cancelButton.SetActive(false);
		unlockingBeta = true;
		isRemote = false;
	}
	
	public void Backspace () {
		if (current.text.Length > 0)
			current.text = current.text.Substring(0, current.text.Length - 1);
	}
	
	public void Clear () {
		current.text = string.Empty;
		isRemote = false;
	}
	
	public void Entry (string character) {
		// Six characters at most; further presses are ignored.
		if (current.text.Length == 6) {
			return;
		}
		
		// Allows only one decimal point.
		if (current.text.Contains(".") && character == ".") {
			return;
		}
		current.text += character;
	}
	
	public void Cancel () {
		this.gameObject.SetActive(false);
	}
	
	private IEnumerator UnlockBeta () {
		print ("Making request");		
		WWW www = new WWW(url);
		// The coroutine waits here until the request finishes.
		yield return www;
		
		string unlockString = www.text.Trim();
		
		if (unlockString == "1") {
			UIController.Instance.PopMessage("Welcome to the No Limit BETA!");
			gameObject.SetActive(false);
			cancelButton.SetActive(true);
			unlockingBeta = false;
			isRemote = false;
			DataStore.SetInt("BUL", 1);
		}
		else {
			UIController.Instance.PopMessage("Invalid BETA PIN.");
		}
		
	}
	
	private IEnumerator MakeWebRequest() {
		print ("Making request");		
		WWW www = new WWW(url);
		yield return www;
	
		string unlockString = www.text.Trim();
		
		int gold = 0;
		long cash = 0;
		int level = 0;
		int ads = 0;
		int membership = 0;
		int dynoRuns = 0;
		
		// Reply fields, in order: gold, cash, level, ads, membership and an optional dyno run
		// count. An unparsable field stays 0, so its reward is skipped. Example: "100,5000,0,1,0"
		// grants 100 gold and 5000 cash and turns off ads.
		string[] data = unlockString.Split(','); //assumes comma seperator
		
		// Get gold
		int.TryParse(data[0], out gold);
		long.TryParse(data[1], out cash);
		int.TryParse(data[2], out level);
		int.TryParse(data[3], out ads);
		int.TryParse(data[4], out membership);
		
		if (data.Length > 5) {
			// This PIN has dyno runs too
			int.TryParse(data[5], out dynoRuns);
			if (dynoRuns > 0)
				GameState.AddDynoRuns(dynoRuns);
		}
		
		if (gold > 0)
			GameState.AddGold(gold);
		if (cash > 0)
			GameState.AddCash(cash);
		// The level replaces CareerProgress rather than adding to it.
		if (level > 0)
			GameState.CareerProgress = level;
		if (ads > 0)
			GameState.EnableAds = false;
		if (membership > 0)
			GameState.IsMember = true;
		
		UIController.Instance.PopMessage("Success - thanks!");
		gameObject.SetActive(false);
		
		print ("Response: " + www.text);		
	}
	
	// called by the keypad on the PINScreen
	public void Done() {
		print ("Done entering passcode");
		
		bool raceFound = false;
		
		if (isRemote) {
			print ("Is Remote!");
			url = "http://remote.example/NoLimit/Remote/RemoteV2.aspx?password=" + current.text;
			StartCoroutine(MakeWebRequest());
		}
		else if (unlockingBeta) {
			url = "http://remote.example/NoLimit/Remote/BETA/nolimitbeta.aspx?pin=" + current.text;
			StartCoroutine(UnlockBeta());
		}
		else {
			// Find the race with this PIN
			foreach (MultiplayerRace race in MultiplayerManager.Instance.GetRaces()) {
				string pin = race.password;
				// Races with a null or empty password never match, so only private races can be
				// joined this way.
				if (pin != null && pin != string.Empty && pin == current.text) {
					// The join is blocked only when the payout exceeds both cash and, converted to
					// gold, the gold balance.
					if (race.payout > GameState.Cash && Utility.CashCostToGoldCost(race.payout) > GameState.Gold) {
						UIController.Instance.BuyGold("You don't have enough cash for that wager. You can buy gold to continue.");
						this.gameObject.SetActive(false);
						return;
					}
					
					print ("Found the race!!");
					MultiplayerManager.Instance.JoinRace(race);
					raceFound = true;
					this.gameObject.SetActive(false);
				}
			}
			
			if (!raceFound) {
				// Race not found
				UIController.Instance.PopMessage("Race not found!");
			}
		}		
	}
	
	// These 11 methods handle the numeric entry
	public void Entry1 () { Entry("1"); }
	public void Entry2 () { Entry("2"); }
	public void Entry3 () { Entry("3"); }
	public void Entry4 () { Entry("4"); }
	public void Entry5 () { Entry("5"); }
	public void Entry6 () { Entry("6"); }
	public void Entry7 () { Entry("7"); }
	public void Entry8 () { Entry("8"); }
	public void Entry9 () { Entry("9"); }
	public void Entry0 () { Entry("0"); }
	public void EntryPoint () { Entry("."); }
	

}
