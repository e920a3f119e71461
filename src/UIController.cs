using UnityEngine;

/// <summary>
/// Holds the game's screens together: balances, messages, the race gauges and which screen is shown.
/// </summary>
public class UIController : ScreenController
{
	public static UIController Instance;

	public bool isAmazon = false;
	public GameObject[] screens;

	public UILabel cash;
	public UILabel gold;
	public UILabel message;

	// Race display
	public Gauge tachometer;
	public Gauge tireTemp;
	public UILabel gear;
	public UILabel speed;
	public UILabel shiftLabel;
	public GameObject shiftLight;
	public GameObject tractionControl;
	public GameObject brakeButton;
	public GameObject waiting;
	public GameObject track;
	public Camera uiCamera;

	// Set before anything reads GameState, whose first load refreshes the balances through here.
	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		// Nothing else picks a car, and every screen needs one.
		if (GameState.CurrentVehicle == null)
		{
			GameState.CurrentVehicle = Vehicle.Vehicles[0];
		}
		RefreshBalances();
	}

	public void RefreshBalances()
	{
		cash.text = GameState.Cash.ToString("$0,0");
		gold.text = GameState.Gold.ToString();
	}

	public void PopMessage(string text)
	{
		Debug.Log("Message: " + text);
		message.text = text;
		message.gameObject.SetActive(true);
	}

	public override void ShowScreen(string name)
	{
		foreach (GameObject screen in screens)
		{
			if (screen.name == name)
			{
				screen.SetActive(true);
			}
			else
			{
				screen.SetActive(false);
			}
		}
	}

	public void BuyGold()
	{
		ShowScreen("BuyCoins");
	}

	public void BuyGold(string text)
	{
		PopMessage(text);
		BuyGold();
	}

	public void BuyGold(bool fromPurchase)
	{
		BuyGold();
	}

	/// <summary>
	/// Keeps the dial-in on the current car and goes to the race.
	/// </summary>
	public void SetDialIn(float dialIn)
	{
		GameState.CurrentVehicle.dialIn = dialIn;
		GameState.CurrentVehicle.Save();
		ShowScreen("Race");
	}

	public void ShowShiftLight(bool on)
	{
		shiftLight.SetActive(on);
	}

	public void ShowTractionControl(bool on)
	{
		tractionControl.SetActive(on);
	}

	public void HideWaiting()
	{
		waiting.SetActive(false);
	}

	public void BlownUp()
	{
		PopMessage("You held it past the rev limit and blew up your engine!");
	}
}
