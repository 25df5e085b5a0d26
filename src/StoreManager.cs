using UnityEngine;

/// <summary>
/// Spins, gold and cash of the spin panel, under the keys the header shows.
/// </summary>
public class StoreManager : MonoBehaviour
{
    public int GetTotalSpins()
    {
        return PlayerPrefs.GetInt("TotalSpins");
    }

    public void consumeSpin()
    {
        PlayerPrefs.SetInt("TotalSpins", PlayerPrefs.GetInt("TotalSpins") - 1);
    }

    public int GetTotalCoinsCount()
    {
        return PlayerPrefs.GetInt("total_gold");
    }

    public void consumeCoins(int count)
    {
        PlayerPrefs.SetInt("total_gold", PlayerPrefs.GetInt("total_gold") - count);
    }

    public void addCoins(int count)
    {
        PlayerPrefs.SetInt("total_gold", PlayerPrefs.GetInt("total_gold") + count);
    }

    public void addCash(int count)
    {
        PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") + count);
    }
}
