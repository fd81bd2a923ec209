/*
 * Holds values shared across scenes as static members. The saved properties read or write
 * PlayerPrefs on every access and fall back to a default when the key is absent, so += reads and
 * then writes. The plain fields start from their initialisers on each launch. The level lists sort
 * level numbers by gun type and by setting.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's shared state. Progress and settings are saved through PlayerPrefs under the property
/// names; the plain fields last for one run.
/// </summary>
public static class StaticVariables
{
    // Saved
    public static int mi_TotalCoins
    {
        get { return PlayerPrefs.GetInt("mi_TotalCoins", 0); }
        set { PlayerPrefs.SetInt("mi_TotalCoins", value); }
    }
    public static int mi_UnlockedLevels
    {
        // The default of 1 leaves the first level open on a fresh install.
        get { return PlayerPrefs.GetInt("mi_UnlockedLevels", 1); }
        set { PlayerPrefs.SetInt("mi_UnlockedLevels", value); }
    }
    // One character per gun, '1' unlocked and '0' locked; gun 1 is owned from the start.
    public static string strUnlockedSnipers
    {
        get { return PlayerPrefs.GetString("strUnlockedSnipers", "10000"); }
        set { PlayerPrefs.SetString("strUnlockedSnipers", value); }
    }
    public static string strUnlockedAssaults
    {
        get { return PlayerPrefs.GetString("strUnlockedAssaults", "10000"); }
        set { PlayerPrefs.SetString("strUnlockedAssaults", value); }
    }
    public static int mi_Selected_Sniper
    {
        get { return PlayerPrefs.GetInt("mi_Selected_Sniper", 1); }
        set { PlayerPrefs.SetInt("mi_Selected_Sniper", value); }
    }
    public static int mi_Selected_Assault
    {
        get { return PlayerPrefs.GetInt("mi_Selected_Assault", 1); }
        set { PlayerPrefs.SetInt("mi_Selected_Assault", value); }
    }
    // 1 sound on, 0 off; also used directly as AudioListener.volume.
    public static int iSoundStatus
    {
        get { return PlayerPrefs.GetInt("iSoundStatus", 1); }
        set { PlayerPrefs.SetInt("iSoundStatus", value); }
    }
    public static int _iMovementTuto
    {
        get { return PlayerPrefs.GetInt("_iMovementTuto", 0); }
        set { PlayerPrefs.SetInt("_iMovementTuto", value); }
    }

    // Per run
    public static int mi_CurrentLevel = 1;
    // 1 sniper, 2 assault
    public static int mi_Guntype = 1;
    /// <summary>
    /// Null until a caller sets it; LoadingHandler loads whatever scene it names.
    /// </summary>
    public static string _sSceneToLoad;
    public static bool mb_ShowLevelsel;
    public static bool mb_ShowUpgrade;
    public static bool IsCameFromLC;
    public static int _iSlowMotionCount;

    // Data
    public static int mi_TotalLevels = 20;
    /// <summary>
    /// Five characters, like the saved unlock strings, each one '1'.
    /// </summary>
    public static string strUnlockedSniperRef = "11111";
    public static string strUnlockedAssaultRef = "11111";

    /// <summary>
    /// Together with _iAssaultLevels, these lists place each level from 1 to 20 in exactly one of
    /// the two lists (9 sniper levels plus 11 assault levels make mi_TotalLevels).
    /// </summary>
    public static List<int> _iSniperLevels = new List<int> { 1, 3, 5, 7, 10, 11, 13, 17, 19 };
    public static List<int> _iAssaultLevels = new List<int> { 2, 4, 6, 8, 9, 12, 14, 15, 16, 18, 20 };
    /// <summary>
    /// The forest, desert and snow lists split levels 1 to 20 into three consecutive ranges with no
    /// overlap.
    /// </summary>
    public static List<int> _iForestLevels = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 };
    public static List<int> _iDesertLevels = new List<int> { 9, 10, 11, 12, 13, 14 };
    public static List<int> _iSnowLevels = new List<int> { 15, 16, 17, 18, 19, 20 };
    /// <summary>
    /// Both rainy levels also appear in the forest list.
    /// </summary>
    public static List<int> _iRainyLevels = new List<int> { 3, 6 };
}
