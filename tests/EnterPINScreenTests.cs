/*
 * Drives the PIN keypad screen through Play, which rebuilds the scene and game state before each
 * test, and checks what typing and pressing Done lead to. It covers the keypad's limits, joining a
 * hosted private race by its PIN, refusing an unknown PIN or a wager beyond the balances, applying
 * a remote grant, and the locked-game mode. A race made by hosting or by
 * MultiplayerManager.CreateRace stays listed after GameState.currentRace is cleared, which lets a
 * test join its own race.
 */
using UnityEngine;
using Xunit;

public class EnterPINScreenTests
{
	[Fact]
	public void TheKeypadTakesSixCharactersAndOnePoint()
	{
		Play.FreshGame();
		EnterPINScreen pin = Play.Open<EnterPINScreen>("PIN");
		// Of the eight keys, the second point and the last digit are dropped: the text holds at
		// most six characters with one decimal point, so "1..23456" ends as "1.2345".
		Play.Type("PIN", "1..23456");
		Assert.Equal("1.2345", pin.current.text);
		Play.Press("PIN", "Backspace");
		Assert.Equal("1.234", pin.current.text);
		Play.Press("PIN", "Clear");
		Assert.Equal(string.Empty, pin.current.text);
	}

	[Fact]
	public void TypingAHostedRacesPinJoinsIt()
	{
		Play.FreshGame();
		Play.Press("UI", "ShowScreen", "Host");
		Play.Press("Host", "SetPrivate");
		Play.Press("Host", "HostNow");
		MultiplayerRace hosted = (MultiplayerRace)GameState.currentRace;
		// Clearing the current race leaves the hosted race listed, so the PIN typed next has to
		// find it.
		GameState.currentRace = null;

		EnterPINScreen pin = Play.Open<EnterPINScreen>("PIN");
		Play.Type("PIN", hosted.password);
		Play.Press("PIN", "Done");
		Assert.Same(hosted, GameState.currentRace);
		// Joining puts the player in lane 1 and moves on from the keypad to the dial-in screen.
		Assert.Equal(1, GameState.playerLaneIndex);
		Assert.False(pin.gameObject.activeSelf);
		Assert.True(Scene.Find("DialIn").activeSelf);
	}

	[Fact]
	public void AnUnknownPinFindsNoRace()
	{
		Play.FreshGame();
		Play.Open<EnterPINScreen>("PIN");
		Play.Type("PIN", "123456");
		Play.Press("PIN", "Done");
		Assert.Equal("Race not found!", Play.Message);
		Assert.Null(GameState.currentRace);
	}

	[Fact]
	public void AWagerBeyondTheBalancesOpensBuyCoins()
	{
		Play.FreshGame();
		// The 50000 in this race is more than a fresh save's 21,000 cash and 0 gold, so joining it
		// fails and no race becomes current.
		MultiplayerManager.Instance.CreateRace(new MultiplayerRace("Rich", 0f, 50000, "Blown", "Full Slicks", MultiplayerRaceType.GRUDGE, "654321", TreeType.FULL, 0));
		GameState.currentRace = null;
		Play.Open<EnterPINScreen>("PIN");
		Play.Type("PIN", "654321");
		Play.Press("PIN", "Done");
		Assert.True(Scene.Find("BuyCoins").activeSelf);
		Assert.Equal("You don't have enough cash for that wager. You can buy gold to continue.", Play.Message);
		Assert.Null(GameState.currentRace);
	}

	[Fact]
	public void ARemoteCodeGrantsOnlyWhatTheServerGrants()
	{
		Play.FreshGame();
		EnterPINScreen pin = Play.Open<EnterPINScreen>("PIN");
		pin.isRemote = true;
		// With the empty grant that FreshGame sets, success is reported, yet the balances and
		// flags keep their fresh values.
		Play.Type("PIN", "777");
		Play.Press("PIN", "Done");
		Assert.Equal("Success - thanks!", Play.Message);
		Assert.Equal(21000, GameState.Cash);
		Assert.Equal(0, GameState.Gold);
		Assert.True(GameState.EnableAds);
		Assert.False(GameState.IsMember);

		// With a grant set, Done applies it even with nothing typed: gold goes to 50, cash from
		// 21,000 to 22,000, career progress to 12, ads off and membership on.
		RemoteServer.remoteCodeGrant = "50,1000,12,1,1,10";
		pin = Play.Open<EnterPINScreen>("PIN");
		pin.isRemote = true;
		Play.Press("PIN", "Done");
		Assert.Equal(50, GameState.Gold);
		Assert.Equal(22000, GameState.Cash);
		Assert.Equal(12, GameState.CareerProgress);
		Assert.False(GameState.EnableAds);
		Assert.True(GameState.IsMember);
		Assert.Equal(15, GameState.DynoBalance);
	}

	[Fact]
	public void ABetaPinIsRefused()
	{
		Play.FreshGame();
		EnterPINScreen pin = Play.Open<EnterPINScreen>("PIN");
		// Locked mode hides Cancel. A refused PIN keeps the screen open with Cancel still hidden
		// and leaves the "BUL" key at 0.
		Play.Press("PIN", "GameLocked");
		Assert.False(pin.cancelButton.activeSelf);
		Play.Type("PIN", "123456");
		Play.Press("PIN", "Done");
		Assert.Equal("Invalid BETA PIN.", Play.Message);
		Assert.Equal(0, DataStore.GetInt("BUL"));
		Assert.True(pin.gameObject.activeSelf);
		Assert.False(pin.cancelButton.activeSelf);
	}
}
