// Stand-in for PlayerPrefsX, the community helper that keeps arrays in PlayerPrefs: int arrays only.
using System;
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetIntArray(string key, int[] values)
    {
        PlayerPrefs.SetString(key, string.Join(",", values));
    }

    public static int[] GetIntArray(string key)
    {
        string values = PlayerPrefs.GetString(key);
        return values == "" ? new int[0] : Array.ConvertAll(values.Split(','), int.Parse);
    }
}
