// Stand-in for the PlayerPrefsX helper script (not available here): booleans kept in PlayerPrefs as 1 / 0.
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool GetBool(string key, bool defaultValue) =>
        PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) == 1 : defaultValue;

    public static void SetBool(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);
}
