using UnityEngine;

/// <summary>
/// Kill counters kept in PlayerPrefs: the day's kills ("DailyDeer"), which daily kill tasks count,
/// and the all-time kills ("GameDeer"), which the kill achievement counts.
/// </summary>
public class GameConstants
{
    public GameConstants()
    {
        if (!PlayerPrefs.HasKey("DailyDeer"))
        {
            PlayerPrefs.SetInt("DailyDeer", 0);
        }
        if (!PlayerPrefs.HasKey("GameDeer"))
        {
            PlayerPrefs.SetInt("GameDeer", 0);
        }
    }

    public static int getDailyDeer()
    {
        return PlayerPrefs.GetInt("DailyDeer");
    }

    public static void setDailyDeer(int count)
    {
        PlayerPrefs.SetInt("DailyDeer", PlayerPrefs.GetInt("DailyDeer") + count);
    }

    public static int getGameDeer()
    {
        return PlayerPrefs.GetInt("GameDeer");
    }

    public static void setGameDeer()
    {
        PlayerPrefs.SetInt("GameDeer", PlayerPrefs.GetInt("GameDeer") + 1);
    }

    /// <summary>
    /// A new day: the day's kills and the day's play time ("Timer") start again from 0.
    /// </summary>
    public static void resetDailyPrefs()
    {
        PlayerPrefs.SetInt("DailyDeer", 0);
        PlayerPrefs.SetFloat("Timer", 0);
    }
}
