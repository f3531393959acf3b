using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Saved game state over PlayerPrefs. Longs are stored as strings; flags as 0 or 1.
/// </summary>
public class PrefsManager
{
    public static readonly PrefsManager Instance = new PrefsManager();

    long GetLong(string key)
    {
        return long.Parse(PlayerPrefs.GetString(key, "0"));
    }

    static string Today()
    {
        return DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
    }

    public long CoinCount() { return GetLong("CoinCount"); }
    public void saveCoinCount(long coin) { PlayerPrefs.SetString("CoinCount", coin.ToString()); }

    // A new install starts full.
    public int EnergyMaxPoint() { return PlayerPrefs.GetInt("EnergyMaxPoint", 30); }
    public int EnergyPoint() { return PlayerPrefs.GetInt("EnergyPoint", EnergyMaxPoint()); }
    public void saveEnergyPoint(int point) { PlayerPrefs.SetInt("EnergyPoint", point); }

    // DateTime ticks of the last refill; 0 means none pending.
    public long LastRecoveryTime() { return GetLong("LastRecoveryTime"); }
    public void saveLastRecoveryTime(long ticks) { PlayerPrefs.SetString("LastRecoveryTime", ticks.ToString()); }

    public int PlayCount() { return PlayerPrefs.GetInt("PlayCount", 0); }
    public void savePlayCount(int count) { PlayerPrefs.SetInt("PlayCount", count); }

    public int DoubleCount() { return PlayerPrefs.GetInt("DoubleCount", 0); }
    public void saveDoubleCount(int count) { PlayerPrefs.SetInt("DoubleCount", count); }

    public int GameCenterOnOff() { return PlayerPrefs.GetInt("GameCenterOnOff", 0); }
    public void saveGameCenterOnOff(int onOff) { PlayerPrefs.SetInt("GameCenterOnOff", onOff); }

    // Set on the first run only, so false means a new install.
    public bool GameCenterChecked() { return PlayerPrefs.GetInt("GameCenterChecked", 0) == 1; }
    public void saveGameCenterChecked() { PlayerPrefs.SetInt("GameCenterChecked", 1); }

    public bool LocalizeChecked() { return PlayerPrefs.GetInt("LocalizeChecked", 0) == 1; }
    public void saveLocalizeChecked() { PlayerPrefs.SetInt("LocalizeChecked", 1); }

    // true = Japanese.
    public bool Localize() { return PlayerPrefs.GetInt("Localize", 1) == 1; }
    public void saveLocalize(bool japanese) { PlayerPrefs.SetInt("Localize", japanese ? 1 : 0); }

    public float SoundBgm() { return PlayerPrefs.GetFloat("SoundBgm", 0.8f); }
    public void saveSoundBgm(float volume) { PlayerPrefs.SetFloat("SoundBgm", volume); }

    public string GameVersion() { return PlayerPrefs.GetString("GameVersion", ""); }
    public void saveGameVersion(string version) { PlayerPrefs.SetString("GameVersion", version); }

    // Comma-separated ids; an empty store splits into one empty item.
    public string[] MascotTodaysItems() { return PlayerPrefs.GetString("MascotTodaysItems", "").Split(','); }
    public void saveMascotTodaysItems(int[] ids) { PlayerPrefs.SetString("MascotTodaysItems", string.Join(",", ids)); }

    public string PrizeCount() { return PlayerPrefs.GetString("PrizeCount", ""); }
    public void savePrizeCount(string csv) { PlayerPrefs.SetString("PrizeCount", csv); }

    public string MachineData() { return PlayerPrefs.GetString("MachineData", ""); }
    public void saveMachineData(string csv) { PlayerPrefs.SetString("MachineData", csv); }

    public int MachinePrizeCount(int kind) { return PlayerPrefs.GetInt("MachinePrizeCount" + kind, 0); }
    public void saveMachinePrizeCount(int kind, int count) { PlayerPrefs.SetInt("MachinePrizeCount" + kind, count); }

    // Number of distinct days the game has been started on (the first run counts as day 1).
    public int RunDayCount() { return PlayerPrefs.GetInt("RunDayCount", 0); }

    public void SaveFirstRunDay() { PlayerPrefs.SetString("FirstRunDay", Today()); }

    /// <summary>
    /// Returns true when today (yyyyMMdd) differs from the stored run day, storing today and
    /// counting the day. With no stored day (first run) it also returns true.
    /// </summary>
    public bool updateRunDay()
    {
        if (PlayerPrefs.GetString("RunDay", "") == Today())
        {
            return false;
        }
        PlayerPrefs.SetString("RunDay", Today());
        PlayerPrefs.SetInt("RunDayCount", RunDayCount() + 1);
        return true;
    }
}
