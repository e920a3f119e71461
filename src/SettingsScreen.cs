/*
 * Settings panel that mirrors the toggles and racer name held in GameState and the graphics
 * quality key held in DataStore. Each button handler writes its setting and then calls
 * LoadSettings, which redraws every toggle pair from the stored values so that one button of each
 * pair shows as selected. Name edits are validated in RacerNameChanged. A rejected name is put
 * back into the label by Update on a later frame, through the revert flag.
 */
using System;
using UnityEngine;

public class SettingsScreen : MonoBehaviour
{
	public UIButton low;
	public UIButton medium;
	public UIButton high;
	public UILabel racerName;
	public UIButton enableGooglePlay;
	public UIButton disableGooglePlay;
	public UIButton enableSound;
	public UIButton disableSound;
	public UIButton enableErrorLogging;
	public UIButton disableErrorLogging;
	public UIButton enableVideoAds;
	public UIButton disableVideoAds;
	public Collider inputCollider;
	public GameObject googlePlay;
	
	/// <summary>
	/// Set by RacerNameChanged when a name is rejected, and cleared by Update once previousName has
	/// been restored into the label.
	/// </summary>
	bool revert = false;
	string previousName = "Guest";

	// Use this for initialization
	private void Start () {
		LoadSettings();
		this.googlePlay.SetActive(false);

		inputCollider.enabled = true;

	}
	
	public void RacerNameChanged()
	{
		Debug.Log("Name change submitted!");
		// Pipe characters are stripped before validation, so the bad-word and length checks apply
		// to the name without them.
		String newName = this.racerName.text.Replace("|", string.Empty);
		
		// Captured before any change is stored, so Update can restore it if this submission is
		// rejected.
		previousName = GameState.RacerName;
		
		Debug.Log("Previous name: " + previousName);
		
		if(Utility.HasBadWords(newName))
		{
			UIController.Instance.PopMessage("Name must not contain bad words.");
			revert = true;
		}
		else if(newName.Length < 4)
		{
			UIController.Instance.PopMessage("Name must be more than 4 characters long.");
			revert = true;
		}
		else if(newName.Length > 20)
		{
			UIController.Instance.PopMessage("Name must be less than 20 characters long.");
			revert = true;
		}
		
		// The name is stored and echoed back only when no check set the flag. A rejected name is
		// left in the label until Update replaces it.
		if(!revert)
		{
			GameState.RacerName = newName;
			this.racerName.text = GameState.RacerName;
		}
		
	}
	
	public void EnableErrorLogging()
	{
		GameState.EnableErrorLogging = true;
		LoadSettings();
	}
	
	public void DisableErrorLogging()
	{
		GameState.EnableErrorLogging = false;
		LoadSettings();
	}
	
	public void EnableSound()
	{
		GameState.EnableSound = true;
		LoadSettings();
	}
	
	public void DisableSound()
	{
		GameState.EnableSound = false;
		LoadSettings();
	}
	
	public void EnableVideoAds()
	{
		LoadSettings();
	}
	
	public void DisableVideoAds()
	{
		LoadSettings();
	}
	
	public void EnableGooglePlay()
	{
		GameState.EnableGooglePlay = true;
		LoadSettings();
	}
	
	public void DisableGooglePlay()
	{
		GameState.EnableGooglePlay = false;
		LoadSettings();
	}

	public void ChooseLow()
	{
		Debug.Log("LOW");
		DataStore.SetInt("GraphicsQuality",1);
		LoadSettings();
	}
	public void ChooseMedium()
	{
		DataStore.SetInt("GraphicsQuality",2);
		LoadSettings();
	}
	public void ChooseHigh()
	{
		DataStore.SetInt("GraphicsQuality",3);
		LoadSettings();
	}
	
	/// <summary>
	/// Every toggle pair is set as value and its negation. The three quality buttons are all
	/// cleared first, then one is set from the stored key, which reads as 2 (medium) when unset. A
	/// stored value outside 1 to 3 leaves no quality button selected.
	/// </summary>
	private void LoadSettings()
	{
		UIUtility.SetState(low,false);
		UIUtility.SetState(medium,false);
		UIUtility.SetState(high,false);
		racerName.text = GameState.RacerName;
		UIUtility.SetState(enableGooglePlay, GameState.EnableGooglePlay);
		UIUtility.SetState(disableGooglePlay, !GameState.EnableGooglePlay);
		UIUtility.SetState(enableSound, GameState.EnableSound);
		UIUtility.SetState(disableSound, !GameState.EnableSound);
		UIUtility.SetState(enableErrorLogging, GameState.EnableErrorLogging);
		UIUtility.SetState(disableErrorLogging, !GameState.EnableErrorLogging);
		
		UIUtility.SetState(enableVideoAds, GameState.EnableVideoAds);
		UIUtility.SetState(disableVideoAds, !GameState.EnableVideoAds);		
		
		switch (DataStore.GetInt("GraphicsQuality",2))
		{
		case 1:
			UIUtility.SetState(low,true);
			break;
		case 2:
			UIUtility.SetState(medium,true);
			break;
		case 3:
			UIUtility.SetState(high,true);
			break;
		}
		
		
	}
	
	// Update is called once per frame
	private void Update () 
	{
		// Puts the name that was stored before the rejected edit back into the label, and clears
		// the flag so the restore happens once.
		if(revert)
		{
			this.racerName.text = this.previousName;
			revert = false;
		}
	}
}
