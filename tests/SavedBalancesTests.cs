/*
 * Checks GameState's saved balances from a fresh save: starting cash and gold, a balance reading 0
 * when its stored value changes without its checksum, the dyno allowance, the order Spend draws
 * from, and repair costs by wear.
 */
using Xunit;

public class SavedBalancesTests
{
	[Fact]
	public void FreshSaveHoldsStartingCashAndNoGold()
	{
		Play.FreshGame();
		Assert.Equal(21000, GameState.Cash);
		Assert.Equal(0, GameState.Gold);
		Assert.Equal("$21,000", UIController.Instance.cash.text);
	}

	[Fact]
	public void BalanceWhoseChecksumNoLongerMatchesReadsZero()
	{
		Play.FreshGame();
		// Writing straight to DataStore leaves the checksums unmatched, so both balances read 0.
		DataStore.SetString("CashString", "999999");
		DataStore.SetInt("Gold", 500);
		Assert.Equal(0, GameState.Cash);
		Assert.Equal(0, GameState.Gold);
	}

	[Fact]
	public void DynoRunsStartAtFiveAndMembersGetFiveMoreOnce()
	{
		Play.FreshGame();
		Assert.Equal(5, GameState.DynoBalance);

		Play.FreshGame();
		GameState.IsMember = true;
		Assert.Equal(10, GameState.DynoBalance);
		GameState.SpendDyno();
		Assert.Equal(9, GameState.DynoBalance);
	}

	[Fact]
	public void SpendTakesCashElseGoldElseNothing()
	{
		Play.FreshGame();
		// Cash pays when it covers the cost. 20,000 exceeds the 16,000 left, so 200 of the 300
		// gold pays instead. 100,000 fits neither balance, so nothing changes.
		GameState.Spend(5000);
		Assert.Equal(16000, GameState.Cash);

		GameState.AddGold(300);
		GameState.Spend(20000);
		Assert.Equal(16000, GameState.Cash);
		Assert.Equal(100, GameState.Gold);

		GameState.Spend(100000);
		Assert.Equal(16000, GameState.Cash);
		Assert.Equal(100, GameState.Gold);
	}

	[Fact]
	public void RepairCostsFollowTheWearBands()
	{
		Play.FreshGame();
		Assert.Equal(0, GameState.RepairCosts);
		// Tire state 19 costs 100; engine and tires both at 10 cost 200 together.
		GameState.TireState = 19;
		Assert.Equal(100, GameState.RepairCosts);
		GameState.EngineState = 10;
		GameState.TireState = 10;
		Assert.Equal(200, GameState.RepairCosts);
	}
}
