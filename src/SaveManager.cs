using System;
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
    /// Doubles are stored as text, because PlayerPrefs has no double type.
    /// </summary>
    public void SaveDataDouble(string saveString, double value)
    {
        PlayerPrefs.SetString(saveString, value.ToString());
    }

    public double GetSaveDataDouble(string saveString)
    {
        // A missing key reads as empty, so it returns 0.
        if (PlayerPrefs.GetString(saveString) == string.Empty)
        {
            return 0;
        }
        // Uses the current culture both when saving and when parsing.
        return (Convert.ToDouble(PlayerPrefs.GetString(saveString)));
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
