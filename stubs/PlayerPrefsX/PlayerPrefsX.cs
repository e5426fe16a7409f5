// Stands in for PlayerPrefsX (the PlayerPrefs extension script): bools stored as PlayerPrefs ints
// (1 for true, 0 for false).
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool SetBool(string name, bool value)
	{
		PlayerPrefs.SetInt(name, value ? 1 : 0);
		return true;
	}

	public static bool GetBool(string name)
	{
		return PlayerPrefs.GetInt(name) == 1;
	}

	/// <summary>defaultValue when the key was never saved.</summary>
	public static bool GetBool(string name, bool defaultValue)
	{
		return PlayerPrefs.HasKey(name) ? GetBool(name) : defaultValue;
	}
}
