/*
 * Moves a projectile each physics step and destroys it Lifetime seconds after Start.
 */
using UnityEngine;

public class MoverBullet : WeaponBase {

    public float Speed = 10.0f;
    public float SpeedMax = 20.0f;
    public float SpeedMult = 0.5f;
    public int Lifetime;

    void Start()
    {
       Destroy(gameObject, Lifetime);
    }

    void FixedUpdate()
    {
		if(!GetComponent<Rigidbody>())
			return;
        // Without RigidbodyProjectile, velocity is overwritten with forward * Speed; with it,
        // physics moves the body and only the facing follows velocity.
        if (!RigidbodyProjectile)
        {
            GetComponent <Rigidbody>().velocity = transform.forward * Speed;
        }
        else
        {
            if (GetComponent <Rigidbody>().velocity.normalized != Vector3.zero)
                transform.forward= GetComponent <Rigidbody>().velocity.normalized;
        }

        // At 0.5, Speed climbs from 10 to 20 in 20 s.
        if (Speed < SpeedMax)
            Speed += SpeedMult * Time.fixedDeltaTime;
    }
}
