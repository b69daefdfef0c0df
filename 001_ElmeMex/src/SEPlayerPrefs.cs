using UnityEngine;

/// <summary>
/// PlayerPrefs with a default for keys never written, and bools kept as ints (1 is true). The keys
/// are the plain ones, so values written straight through PlayerPrefs read back here.
/// </summary>
public static class SEPlayerPrefs
{
	public static bool GetBoolean(string strKey, bool bDefault)
	{
		return PlayerPrefs.GetInt(strKey, bDefault ? 1 : 0) != 0;
	}

	public static void SetBoolean(string strKey, bool bValue)
	{
		PlayerPrefs.SetInt(strKey, bValue ? 1 : 0);
	}

	public static int GetInt(string strKey, int iDefault)
	{
		return PlayerPrefs.GetInt(strKey, iDefault);
	}

	public static string GetString(string strKey, string strDefault)
	{
		return PlayerPrefs.GetString(strKey, strDefault);
	}
}
