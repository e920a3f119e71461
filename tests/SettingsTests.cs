/*
 * Checks the settings screen: the racer-name rules, toggles that save a choice and color the
 * chosen button, and the quality choice that a newly added LOD applies on its first frame. Rename
 * sets the name field and sends RacerNameChanged as the field would.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
	static void Rename(SettingsScreen settings, string name)
	{
		settings.racerName.text = name;
		Play.Press("Settings", "RacerNameChanged");
	}

	[Fact]
	public void ANameMustBeCleanAndOfFittingLength()
	{
		Play.FreshGame();
		SettingsScreen settings = Play.Open<SettingsScreen>("Settings");
		Assert.Equal("Guest", settings.racerName.text);

		// A refused name sets the field back to the saved name and leaves GameState.RacerName
		// unchanged.
		Rename(settings, "SHITkicker");
		Assert.Equal("Name must not contain bad words.", Play.Message);
		Assert.Equal("Guest", settings.racerName.text);
		Rename(settings, "Bob");
		Assert.Equal("Name must be more than 4 characters long.", Play.Message);
		Rename(settings, "A name far too long for it");
		// "Bob" has 3 characters and this name has 26, so both fall outside the allowed length.
		Assert.Equal("Name must be less than 20 characters long.", Play.Message);
		Assert.Equal("Guest", GameState.RacerName);

		// A trailing "|" is stripped before the name is saved and shown.
		Rename(settings, "Speedy|");
		Assert.Equal("Speedy", GameState.RacerName);
		Assert.Equal("Speedy", settings.racerName.text);
	}

	[Fact]
	public void TogglesSaveTheChoiceAndShowIt()
	{
		Play.FreshGame();
		SettingsScreen settings = Play.Open<SettingsScreen>("Settings");
		// Fresh defaults: sound on, video ads on, error logging off.
		Assert.Equal(UIUtility.chosenColor, settings.enableSound.defaultColor);
		Assert.Equal(UIUtility.chosenColor, settings.enableVideoAds.defaultColor);
		Assert.Equal(UIUtility.chosenColor, settings.disableErrorLogging.defaultColor);

		Play.Press("Settings", "DisableSound");
		Play.Press("Settings", "EnableErrorLogging");
		Play.Press("Settings", "DisableGooglePlay");
		Assert.False(GameState.EnableSound);
		Assert.True(GameState.EnableErrorLogging);
		Assert.False(GameState.EnableGooglePlay);
		Assert.Equal(UIUtility.chosenColor, settings.disableSound.defaultColor);
		Assert.Equal(UIUtility.normalColor, settings.enableSound.defaultColor);
		Assert.Equal(UIUtility.chosenColor, settings.enableErrorLogging.defaultColor);
		Assert.Equal(UIUtility.chosenColor, settings.disableGooglePlay.defaultColor);

		// For a member, pressing EnableVideoAds still leaves Disable marked as the choice.
		GameState.IsMember = true;
		Play.Press("Settings", "EnableVideoAds");
		Assert.Equal(UIUtility.chosenColor, settings.disableVideoAds.defaultColor);
	}

	[Fact]
	public void TheChosenQualityIsWhatLodAppliesOnStart()
	{
		Play.FreshGame();
		SettingsScreen settings = Play.Open<SettingsScreen>("Settings");
		Assert.Equal(UIUtility.chosenColor, settings.medium.defaultColor);

		Play.Press("Settings", "ChooseLow");
		Assert.Equal(UIUtility.chosenColor, settings.low.defaultColor);
		Assert.Equal(UIUtility.normalColor, settings.medium.defaultColor);

		// A LOD created after choosing Low hides both its medium and high parts on its first
		// frame.
		GameObject level = new GameObject("Level");
		LOD lod = level.AddComponent<LOD>();
		lod.medium = new GameObject[] { Scene.Child(level, "Medium") };
		lod.high = new GameObject[] { Scene.Child(level, "High") };
		Play.Frames(1);
		Assert.False(lod.medium[0].activeSelf);
		Assert.False(lod.high[0].activeSelf);
	}
}
