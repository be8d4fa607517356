using System;
using System.Globalization;
using UnityEngine;

public class SaveManager : GameClass
{

    public void SaveData(string saveString, int saveValue)
    {
        PlayerPrefs.SetInt(saveString, saveValue);
    }

    public int GetSaveData(string saveString)
    {
        return PlayerPrefs.GetInt(saveString);
    }

    /// <summary>
    /// Doubles are stored as text, because PlayerPrefs has no double type, written and read in the
    /// invariant culture so a save outlives a change of the device's locale.
    /// </summary>
    public void SaveDataDouble(string saveString, double value)
    {
        PlayerPrefs.SetString(saveString, value.ToString(CultureInfo.InvariantCulture));
    }

    public double GetSaveDataDouble(string saveString)
    {
        // A missing key reads as empty, so it returns 0.
        if (PlayerPrefs.GetString(saveString) == string.Empty)
        {
            return 0;
        }
        return (Convert.ToDouble(PlayerPrefs.GetString(saveString), CultureInfo.InvariantCulture));
    }

    public void SaveDataString(string saveString, string saveValue)
    {
        PlayerPrefs.SetString(saveString, saveValue);
    }

    public string GetSaveDataString(string saveString)
    {
        return PlayerPrefs.GetString(saveString);
    }

    public void SaveDataFloat(string saveString, float saveValue)
    {
        PlayerPrefs.SetFloat(saveString, saveValue);
    }

    public float GetSaveDataFloat(string saveString)
    {
        return PlayerPrefs.GetFloat(saveString);
    }

}
