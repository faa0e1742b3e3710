using UnityEngine;

/// <summary>
/// The player's saved values, read and written straight through PlayerPrefs.
/// </summary>
public static class PlayerProfile {

	public static void SetIntUnsafe(string key, int value) {
		PlayerPrefs.SetInt(key, value);
	}

	public static int GetIntUnsafe(string key) {
		return(PlayerPrefs.GetInt(key));
	}

	public static bool HasKey(string key) {
		return(PlayerPrefs.HasKey(key));
	}
}
