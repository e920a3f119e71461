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
}
