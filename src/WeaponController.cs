using UnityEngine;

/// <summary>
/// The player's weapon controller.
/// </summary>
public class WeaponController : MonoBehaviour
{
    /// <summary>
    /// The area (0 to 2) this round is played in, picked when the controller wakes.
    /// </summary>
    public int tempo;

    void Awake()
    {
        tempo = Random.Range(0, 3);
    }
}
