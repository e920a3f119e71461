using UnityEngine;

public enum PurchaseStatus
{
	SUCCESS,
	INSUFFICIENT_FUNDS,
	Complete
}

/// <summary>
/// Buys with the player's balances: cash first, else the gold equivalent.
/// </summary>
public static class Purchase
{
	public static PurchaseStatus Item(int cost)
	{
		if (GameState.Cash >= cost || GameState.Gold >= Utility.CashCostToGoldCost(cost))
		{
			GameState.Spend(cost);
			return PurchaseStatus.SUCCESS;
		}
		return PurchaseStatus.INSUFFICIENT_FUNDS;
	}

	public static PurchaseStatus ItemForGold(int gold)
	{
		if (GameState.Gold >= gold)
		{
			GameState.SpendGold(gold);
			return PurchaseStatus.Complete;
		}
		return PurchaseStatus.INSUFFICIENT_FUNDS;
	}
}
