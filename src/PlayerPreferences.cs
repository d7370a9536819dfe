using System.Collections.Generic;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using UnityEngine;

/// <summary>
/// The player's profile over PlayerPrefs: settings, name, weapon slots, rank count and unlocks. A
/// key never set reads as in a fresh profile: sounds and cutscenes on, other flags off, and the
/// weapon slots holding three weapons open from the start.
/// </summary>
public static class PlayerPreferences
{
    private static readonly Dictionary<string, int> FreshProfile = new Dictionary<string, int>
    {
        { "SoundsIsOn", 1 },
        { "CutscenesIsOn", 1 },
        { "SuperWeapon1", (int)SuperWeapon.FragBomb },
        { "SuperWeapon2", (int)SuperWeapon.ChainGun },
        { "SuperWeapon3", (int)SuperWeapon.AirStrike }
    };

    public static bool GetBool(string key)
    {
        return GetInt(key) != 0;
    }

    /// <summary>
    /// SoundsIsOn mutes or unmutes the sound; FullScreenMode sets the screen mode.
    /// </summary>
    public static void SetBool(string key, bool value)
    {
        SetInt(key, value ? 1 : 0);
        Apply(key);
    }

    public static int GetInt(string key)
    {
        int freshValue;
        FreshProfile.TryGetValue(key, out freshValue);
        return PlayerPrefs.GetInt(key, freshValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    /// <summary>
    /// Returns the profile to a fresh one.
    /// </summary>
    public static void DropPreferences()
    {
        PlayerPrefs.DeleteAll();
        Apply("SoundsIsOn");
        Apply("FullScreenMode");
    }

    private static void Apply(string key)
    {
        switch (key)
        {
            case "SoundsIsOn":
                AudioManager.Mute = !GetBool(key);
                break;
            case "FullScreenMode":
                if (Screen.fullScreen != GetBool(key))
                {
                    Screen.fullScreen = GetBool(key);
                    ScreenNotification.OnFullScreenChange();
                }
                break;
        }
    }
}
