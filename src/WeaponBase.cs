using UnityEngine;

public class WeaponBase : MonoBehaviour
{
    /// <summary>
    /// A physics projectile keeps the velocity it has; any other is driven forward each step.
    /// </summary>
    public bool RigidbodyProjectile;
}
