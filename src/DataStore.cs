using UnityEngine;

/// <summary>
/// The game's saved values, kept in PlayerPrefs.
/// </summary>
public static class DataStore
{
	public static int GetInt(string key, int defaultValue = 0)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static string GetString(string key, string defaultValue = "")
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	/// <summary>
	/// Null is stored as an empty string, so a cleared hood name reads back as "".
	/// </summary>
	public static void SetString(string key, string value)
	{
		if (value == null)
			value = string.Empty;
		PlayerPrefs.SetString(key, value);
	}

	public static void Clear()
	{
		PlayerPrefs.DeleteAll();
	}
}
