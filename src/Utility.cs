using UnityEngine;
using System.Text;

/// <summary>
/// Shared helpers: balance checksums, prices, name checks and small array and number tools.
/// </summary>
public static class Utility
{
	/// <summary>
	/// Cash that one gold buys.
	/// </summary>
	public const int CASH_PER_GOLD = 100;

	/// <summary>
	/// Members pay this share of the price, as the dyno's member prices show (80 for 100).
	/// </summary>
	public const float MEMBER_RATE = 0.8f;

	private static string[] badWords = new string[] { "fuck", "shit", "bitch", "cunt", "whore" };

	public static string MD5(string text)
	{
		byte[] hash = System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(text));
		StringBuilder hex = new StringBuilder();
		foreach (byte b in hash)
		{
			hex.Append(b.ToString("x2"));
		}
		return hex.ToString();
	}

	public static bool HashMatch(string text, string hash)
	{
		return MD5(text) == hash;
	}

	/// <summary>
	/// Rounded up, so any cash cost takes at least one gold.
	/// </summary>
	public static int CashCostToGoldCost(int cashCost)
	{
		return (cashCost + CASH_PER_GOLD - 1) / CASH_PER_GOLD;
	}

	public static int MemberDiscount(int cost)
	{
		if (GameState.IsMember)
		{
			return Mathf.RoundToInt(cost * MEMBER_RATE);
		}
		return cost;
	}

	public static bool HasBadWords(string text)
	{
		string lower = text.ToLower();
		foreach (string word in badWords)
		{
			if (lower.Contains(word))
				return true;
		}
		return false;
	}

	public static float Round(float value, int digits)
	{
		return (float)System.Math.Round(value, digits);
	}

	public static GameObject[] AddToGameObjectArray(GameObject item, GameObject[] array)
	{
		GameObject[] newArray = new GameObject[array.Length + 1];
		array.CopyTo(newArray, 0);
		newArray[array.Length] = item;
		return newArray;
	}
}
