/*
 * Exercises the host screen: the wager stepper, typed wagers, which option panel each race type
 * shows, and what hosting a private or public race sets up. Play.Press sends the named message to
 * the Host object and runs one frame, and the local Press helper repeats that.
 */
using Xunit;

public class HostScreenTests
{
	/// <summary>
	/// Presses one host button several times, with a frame after each.
	/// </summary>
	static void Press(string method, int times)
	{
		for (int i = 0; i < times; i++)
			Play.Press("Host", method);
	}

	[Fact]
	public void WagerStepsGrowWithTheWagerAndStopAtTheBalance()
	{
		Play.FreshGame();
		HostScreen host = Play.Open<HostScreen>("Host");
		Assert.Equal("$100", host.wager.text);
		// Steps are 100 up to $1,000 and 200 above it. Nine presses from $100 reach $1,000, one
		// more gives $1,200, and two back give $800. Eight more presses reach 0, which shows as
		// Friendly.
		Press("IncrementWager", 9);
		Assert.Equal("$1,000", host.wager.text);
		Press("IncrementWager", 1);
		Assert.Equal("$1,200", host.wager.text);
		Press("DecrementWager", 2);
		Assert.Equal("$800", host.wager.text);
		Press("DecrementWager", 8);
		Assert.Equal("Friendly", host.wager.text);

		// After spending 20,500, only 500 cash is left. Of six presses up from Friendly, the first
		// five reach $500 and the sixth stops there.
		GameState.AddCash(-20500);
		Press("IncrementWager", 6);
		Assert.Equal("$500", host.wager.text);
	}

	[Fact]
	public void AGrudgeRaceShowsTheHeadsUpOptionsAfterABracketRace()
	{
		Play.FreshGame();
		HostScreen host = Play.Open<HostScreen>("Host");
		Assert.True(host.bracketOptions.activeSelf);
		Play.Press("UI", "ShowScreen", "Settings");
		// The race type is set while the screen is closed and takes effect the next time it opens.
		host.raceType = MultiplayerRaceType.GRUDGE;
		Play.Open<HostScreen>("Host");
		Assert.False(host.bracketOptions.activeSelf);
		Assert.True(host.headsUpOptions.activeSelf);
	}

	[Fact]
	public void ATypedWagerIsCheckedAgainstTheBalances()
	{
		Play.FreshGame();
		HostScreen host = Play.Open<HostScreen>("Host");
		// A trailing "|" is stripped, and a wager within the balances gives no message.
		host.wager.text = "$5,000|";
		Play.Press("Host", "CheckWager");
		Assert.Equal("$5,000", host.wager.text);
		Assert.Equal(string.Empty, Play.Message);

		host.wager.text = "lots";
		Play.Press("Host", "CheckWager");
		Assert.Equal("Invalid wager amount", Play.Message);

		// HostNow checks the wager again: 50,000 exceeds the balances, so no race is created.
		host.wager.text = "$50,000";
		Play.Press("Host", "HostNow");
		Assert.Equal("Invalid wager amount", Play.Message);
		Assert.Null(GameState.currentRace);
	}

	[Fact]
	public void HostingAPrivateRaceGivesAPinTheKeypadCanType()
	{
		Play.FreshGame();
		Play.Open<HostScreen>("Host");
		Play.Press("Host", "ChooseRight");
		Play.Press("Host", "Choose660");
		Play.Press("Host", "SetPrivate");
		Play.Press("Host", "HostNow");

		MultiplayerRace race = (MultiplayerRace)GameState.currentRace;
		// The PIN is six digits, which fits the keypad's six-character limit.
		Assert.Matches("^[0-9]{6}$", race.password);
		Assert.Contains(race.password, Play.Message);
		Assert.Contains(race, MultiplayerManager.Instance.GetRaces());
		Assert.Equal(MultiplayerRaceType.BRACKET, race.multiplayerRaceType);
		// Distance is stored as 660 feet times Race.METERS_PER_FOOT, compared to three decimal
		// places.
		Assert.Equal(660 * Race.METERS_PER_FOOT, race.distance, 3);
		Assert.Equal(1, GameState.playerLaneIndex);
		// The payout is the $100 wager the screen opens with.
		Assert.Equal(100, race.payout);
		Assert.True(UIController.Instance.waiting.activeSelf);
		Assert.True(Scene.Find("DialIn").activeSelf);
	}

	[Fact]
	public void APublicHeadsUpRaceKeepsNoPinAndGoesStraightToTheRace()
	{
		Play.FreshGame();
		// A public heads-up race skips the dial-in screen and starts the race, with the second car
		// slot empty.
		Play.Screen<HostScreen>("Host").raceType = MultiplayerRaceType.HEADS_UP;
		Play.Open<HostScreen>("Host");
		Play.Press("Host", "ChoosePro");
		Play.Press("Host", "HostNow");

		MultiplayerRace race = (MultiplayerRace)GameState.currentRace;
		Assert.Equal(string.Empty, race.password);
		Assert.Equal(TreeType.PRO, race.treeType);
		Assert.True(Scene.Find("Race").activeSelf);
		Assert.Equal(0, RaceTiming.Instance.cars[0].myLaneIndex);
		Assert.Null(RaceTiming.Instance.cars[1]);
	}
}
