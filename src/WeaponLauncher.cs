/*
 * Holds a single flag, ShowCrosshair, which starts true.
 */
using UnityEngine;

public class WeaponLauncher : MonoBehaviour
{
    public bool ShowCrosshair = true;
}
