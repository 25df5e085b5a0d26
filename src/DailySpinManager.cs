using System;
using UnityEngine;

/// <summary>
/// The free daily spin: available when none was taken yet ("LastSpin" absent) or 24 hours after
/// "LastSpin", the DateTime.ToBinary text that DailySpinUIController.rewardOK writes.
/// </summary>
public class DailySpinManager : MonoBehaviour
{
    public bool isSpinAvailable;

    void Awake()
    {
        CheckatStart();
    }

    TimeSpan sinceLastSpin()
    {
        if (!PlayerPrefs.HasKey("LastSpin"))
        {
            return TimeSpan.Zero;
        }
        return DateTime.Now.Subtract(DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("LastSpin"))));
    }

    /// <summary>
    /// While the free spin is available, the panel's Play needs a spin to play it with.
    /// </summary>
    public void CheckatStart()
    {
        isSpinAvailable = !PlayerPrefs.HasKey("LastSpin") || sinceLastSpin().TotalHours >= 24;
        if (isSpinAvailable && PlayerPrefs.GetInt("TotalSpins") < 1)
        {
            PlayerPrefs.SetInt("TotalSpins", 1);
        }
    }

    public void UpdateNextDay()
    {
        isSpinAvailable = false;
        PlayerPrefs.SetString("LastSpin", DateTime.Now.ToBinary().ToString());
    }

    public int hours()
    {
        return sinceLastSpin().Hours;
    }

    public int Min()
    {
        return sinceLastSpin().Minutes;
    }

    public int Sec()
    {
        return sinceLastSpin().Seconds;
    }
}
