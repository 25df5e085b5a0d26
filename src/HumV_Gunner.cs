/*
 * Controls a gun on a vehicle whose parent is tagged Heli or Hummer. Start sets Life from that
 * tag, and once Ready is set, Update turns the gun toward the object named PlayerBody and starts a
 * loop of bursts and pauses. Die runs once: it gives the parent a Rigidbody, shows fire, and 2 s
 * later an explosion pushes the parent away from the player before it is destroyed.
 */
using UnityEngine;
using System.Collections;

public class HumV_Gunner : MonoBehaviour
{
    public GameObject Player;
    public GameObject Bullet;
    public GameObject HG_FirePos;
    public GameObject Main;
    public GameObject ExplosionFire;
    public GameObject Explosion;
    public GameObject Gunner;
    public GameObject Heli_Rotar;
    public GameObject Heli_BackRotar;
    public GameObject Body;
    public GameObject Flash;
    public GameObject EnemyLife;
    public bool Ready;
    public bool Attack = true;
    public bool Die_Check = false;
    private int burstCount = 0;
    private int Life;
    public AudioClip FireSound;

    void Start()
    {
        Player = GameObject.Find("PlayerBody");
        Main = gameObject.transform.parent.gameObject;
        // With any other parent tag, Life stays 0.
        switch(gameObject.transform.parent.gameObject.tag)
        {
            case "Heli":
                Life = 200;
                Body = Main.transform.FindChild("Body").gameObject;
                break;

            case "Hummer":
                GameObject H = Main.transform.FindChild("Sand_Level_Design:Humvee").gameObject;
                // The texture Tex_N picks from Suv_Texture goes into material slot 4, so the mesh
                // needs at least five materials.
                H.GetComponent<MeshRenderer>().materials[4].mainTexture = SceneManager.Instance.Suv_Texture[SceneManager.Instance.Tex_N];
                Life = 150;
                break;
        }
    }

    void Update()
    {
        if (Ready)
        {
            var rotation = Quaternion.LookRotation(Player.transform.position - transform.position);
            // Lerp by 2.5 * deltaTime covers about 4 percent of the remaining turn per frame at 60
            // fps, so the gun eases toward the player.
            gameObject.transform.rotation = Quaternion.Lerp(gameObject.transform.rotation, rotation, 2.5f * Time.deltaTime);
            if (Attack)
            {
                StartCoroutine(Fire());
                Attack = false;
            }
        }
        if (Die_Check)
        {
            switch (gameObject.transform.parent.gameObject.tag)
            {
                case "Heli":
                    gameObject.transform.parent.gameObject.transform.Rotate(0, 65 * Time.deltaTime, 20.5f * Time.deltaTime);
                    break;
            }
                
        }
    }

    /// <summary>
    /// Each call waits 0.1 s, fires while burstCount is under 21, and starts the next call. That
    /// gives 21 bullets in 2.1 s, then one more 0.1 s before Wait pauses 3 s and resets, so one
    /// cycle is 5.2 s. Die_Check ends the loop.
    /// </summary>
    IEnumerator Fire()
    {
        yield return new WaitForSeconds(.1f);
        if (burstCount < 21 && !Die_Check)
        {
            if(PlayerPrefs.GetString("Sounds").Equals("True"))
            {
                gameObject.GetComponent<AudioSource>().PlayOneShot(FireSound);
            }
            var B = Instantiate(Bullet, HG_FirePos.transform.position, Quaternion.identity) as GameObject;
            B.tag = "EnemyBullet";
            B.transform.LookAt(Player.transform.position);
            burstCount++;
            StartCoroutine(Fire());
        }
        else if(!Die_Check)
        {
            StartCoroutine(Wait());
        }
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(3);
        burstCount = 0;
        StartCoroutine(Fire());
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Bullet")
        {
            Damage(5);
        }
        // Instantiated copies carry the (Clone) suffix, so this matches spawned mini rockets by
        // name.
        if (collision.gameObject.name == "bullet_minirocket(Clone)")
        {
            Die();
        }
    }

    /// <summary>
    /// Example for a Heli with Life 200 and hits of 5: 39 hits leave 5, and on the 40th, 5 &gt; 5
    /// fails, so Die runs. The bar shrinks by 0.02 per surviving hit.
    /// </summary>
    public void Damage(int Damage)
    {
        if (Life > Damage)
        {
            Life = Life - Damage;
            RectTransform rectTransform = EnemyLife.GetComponent<RectTransform>();
            rectTransform.localScale -= new Vector3(0.02f, 0, 0);
        }
        else
           Die();
    }
    public void Die()
    {
        if (Die_Check)
            return;
        Die_Check = true;
        // Main is the parent, so the lines below configure this new Rigidbody.
        Main.AddComponent<Rigidbody>();
        if (gameObject.transform.parent.gameObject.tag == "Hummer")
        {
            gameObject.transform.parent.gameObject.GetComponent<Rigidbody>().useGravity = false;
        }
            gameObject.transform.parent.gameObject.GetComponent<Rigidbody>().mass = 400;
        EnemyLife.SetActive(false);
        if (Heli_Rotar && Heli_BackRotar)
        {
            Heli_Rotar.SetActive(false);
            Heli_BackRotar.SetActive(false);
        }
        ExplosionFire.SetActive(true);
        Gunner.SetActive(false);
        EnemySpawnerManager.Instance.SetEnemyKillCounter(1);
        Invoke("Destroy_ThisObject", 2);
    }

    public void Destroy_ThisObject()
    {
        Explosion.SetActive(true);
        // Pushes with force 500 from the player's position within radius 5; the parent is
        // destroyed 1 s later.
        Main.GetComponent<Rigidbody>().AddExplosionForce(500, Player.transform.position, 5, 1);
        Destroy(Main, 1);
    }
}
