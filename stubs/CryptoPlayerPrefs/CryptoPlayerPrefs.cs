// Stand-in for the CryptoPlayerPrefs plug-in (CryptoPlayerPrefs, CryptoPlayerPrefsX): nothing is
// encrypted; values go through UnityEngine.PlayerPrefs under keys of their own (a fixed prefix),
// so a key name also used with PlayerPrefs directly is a different entry.
using UnityEngine;

public static class CryptoPlayerPrefs
{
	internal const string Prefix = "CryptoPlayerPrefs:";

	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(Prefix + key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(Prefix + key, value);
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}
}

public static class CryptoPlayerPrefsX
{
	// Kept as 1 or 0 through CryptoPlayerPrefs.
	public static bool GetBool(string key, bool defaultValue)
	{
		return CryptoPlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public static void SetBool(string key, bool value)
	{
		CryptoPlayerPrefs.SetInt(key, value ? 1 : 0);
	}
}
