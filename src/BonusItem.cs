using System;
using UnityEngine;

/// <summary>
/// A segment of the spin wheel: the prize id that DailySpinUIController.showRewardPopUp pays and
/// the chance of landing on it.
/// </summary>
public class BonusItem : MonoBehaviour, IComparable<BonusItem>
{
    public int id;
    public float Percent;

    public int CompareTo(BonusItem other)
    {
        return Percent.CompareTo(other.Percent);
    }
}
