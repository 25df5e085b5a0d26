/*
 * Applies a one-time blast a frame after it starts: every collider within 22.5 units is sent Dg
 * with 50, and each distinct attached Rigidbody gets one impulse.
 */
using UnityEngine;
using System.Collections;

namespace UnityStandardAssets.Effects
{
    public class ExplosionPhysicsForce : MonoBehaviour
    {
        public float explosionForce = 4;

        IEnumerator Start()
        {
            yield return null;
            float multiplier = 1.5f;

            // Radius 15 * 1.5 = 22.5; the impulse is 4 * 1.5 = 6 with an upward modifier of 1.5.
            float r = 15 * multiplier;
            var cols = Physics.OverlapSphere(transform.position, r);
            var rigidbodies = new System.Collections.Generic.List<Rigidbody>();
            foreach (var col in cols)
            {
                // The list keeps a body with several colliders from being pushed twice, though
                // each collider still sends Dg.
                if (col.attachedRigidbody != null && !rigidbodies.Contains(col.attachedRigidbody))
                {
                    rigidbodies.Add(col.attachedRigidbody);
                }
                col.gameObject.SendMessageUpwards("Dg", 50, SendMessageOptions.DontRequireReceiver);
            }
            foreach (var rb in rigidbodies)
            {
                rb.AddExplosionForce(explosionForce * multiplier, transform.position, r, 1.0f * multiplier, ForceMode.Impulse);
            }
        }
    }
}
