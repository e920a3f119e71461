/*
 * Checks the dial-in keypad and what Done keeps and starts, in a career race and in a joined
 * bracket race. OpenDialIn makes a career race current and shows the screen.
 */
using Xunit;

public class SetDialInTests
{
	static SetDialIn OpenDialIn()
	{
		GameState.currentRace = new Race(RaceType.CAREER);
		Play.Press("UI", "ShowScreen", "DialIn");
		return Play.Screen<SetDialIn>("DialIn");
	}

	[Fact]
	public void EntryReplacesTheZeroAndStaysAtOrUnderTwenty()
	{
		Play.FreshGame();
		SetDialIn dialIn = OpenDialIn();
		Assert.Equal("0", dialIn.current.text);
		// The first key replaces the starting "0", the second point is dropped, and the text stops
		// at six characters. After Clear, "25" stops at "2" because 25 is over twenty.
		Play.Type("DialIn", "7..523409");
		Assert.Equal("7.5234", dialIn.current.text);
		Play.Press("DialIn", "Clear");
		Play.Type("DialIn", "25");
		Assert.Equal("2", dialIn.current.text);
		Play.Press("DialIn", "Backspace");
		Assert.Equal(string.Empty, dialIn.current.text);
	}

	[Theory]
	[InlineData("2", 3f)]
	[InlineData("0", 15f)]
	[InlineData("", 15f)]
	public void DoneKeepsTheDialInWithinLimitsAndStartsTheRace(string typed, float kept)
	{
		Play.FreshGame();
		SetDialIn dialIn = OpenDialIn();
		dialIn.current.text = typed;
		Play.Press("DialIn", "Done");
		Assert.Equal(kept, Vehicle.GetByResourceName("Backwoods").dialIn);
		Assert.True(Scene.Find("Race").activeSelf);
		Assert.NotNull(RaceTiming.Instance.cars[1]);
	}

	[Fact]
	public void AMultiplayerDialInGoesThroughTheMultiplayerManager()
	{
		Play.FreshGame();
		// Joining a bracket race opens the dial-in screen without a press. Done then goes through
		// MultiplayerManager, and no computer car is added.
		MultiplayerManager.Instance.JoinRace(new MultiplayerRace("Rival", 0f, 0, "Blown", "Full Slicks", MultiplayerRaceType.BRACKET, string.Empty, TreeType.FULL, 1));
		SetDialIn dialIn = Play.Screen<SetDialIn>("DialIn");
		Assert.True(dialIn.gameObject.activeSelf);
		dialIn.current.text = "8.25";
		Play.Press("DialIn", "Done");
		Assert.Equal(8.25f, Vehicle.GetByResourceName("Backwoods").dialIn);
		Assert.True(Scene.Find("Race").activeSelf);
		Assert.Null(RaceTiming.Instance.cars[1]);
	}
}
