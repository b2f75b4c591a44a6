/*
 * Reads and writes the zTags count in player prefs, giving zero when it is unset.
 */
using UnityEngine;

public static class PrefsManager
{
    public static int zTagsAmount
    {
        get { return PlayerPrefs.GetInt("zTags"); }
        set { PlayerPrefs.SetInt("zTags", value); }
    }
}
