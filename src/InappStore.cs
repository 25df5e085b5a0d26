using UnityEngine;

/// <summary>
/// The game store's packs, each an object named after it ("GoldPacks", "CashPacks").
/// </summary>
public class InappStore : MonoBehaviour
{
    public GameObject[] packs;

    public void showPack(string name)
    {
        foreach (GameObject pack in packs)
        {
            pack.SetActive(pack.name == name);
        }
    }
}
