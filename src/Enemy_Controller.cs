/*
 * Drives one enemy soldier. Start sets its weapon, animator values, NavMeshAgent and season
 * texture from EnemyType, and FixedUpdate then runs the behaviour chosen by EnemyDestination once
 * Alert is set through TimetoAlert. Before the alert, patrolling enemies walk back and forth
 * through the Move coroutine. After it, they advance or hold position while Call_Fire and
 * Call_StopFire start each other, alternating three-second attack phases with cover or strafing
 * phases. The muzzle methods spawn bullets aimed at PlayerBody, Damage lowers Life and the health
 * bar, and Die runs once to swap in the dead body.
 */
using UnityEngine;
using System.Collections;

public class Enemy_Controller : MonoBehaviour
{
    private Animator Enemy_Anim;
    public GameObject Player;
    public GameObject Enemy_Body;
    public GameObject PlayerBody;
    public GameObject EnemyBody;
    public GameObject PistolMuzzleFlash;
    public GameObject RifleMuzzleFlash;
    public GameObject Bullet;
    public GameObject DestroyedBody;
    public GameObject DeadBody;
    public GameObject DeadModel;
    public GameObject Model;
    public GameObject EnemyNosel;
    public GameObject EnemyHealth;
    public GameObject PlayerBodyRuntime;
    public GameObject Des_Pos;
    public GameObject EnemyLife;
    public GameObject EnemyBody_Prefeb;
    public GameObject DeadBody_Prefeb;
    public GameObject[] EnemyWeapon;
    public GameObject[] DeadBody_Weapon;
    private float Dis;
    private float EnemySpeed = 3.5f;
    private float AnimSpeed;
    private float Fire = 0f;
    private float StopFire;
    private float Dis1;
    private float Dis2;
    private float BulletDamage;
    public bool StandBy;
    public bool FC_Check;
    public bool GameOver;
    public bool FirstTime;
    public bool Dead;
    public bool Exploded;
    public bool DieCheck;
    public bool PA_Check;
    public bool Right;
    public bool Left;
    public bool Movement_Check;
    public bool Reached;
    public bool Alert;
    public bool OnAlert;
    public bool PatrolingEnemy;
    public bool MoveFro = false;

    public int EnemyType; 
    public int Life;
    public int EnemyDestination;

    public AudioClip []EnemyDie;
    public AudioClip EnemyFire;

    public UnityEngine.NavMeshAgent EnemySoldier_Nav;

    RaycastHit hit;

    void Start()
    {
        Enemy_Anim = gameObject.GetComponent<Animator>();
        Player = GameObject.FindWithTag("Player");
        // Both child paths must exist exactly as written, since FindChild returns null for a
        // missing child and reading gameObject from it then throws.
        EnemyBody_Prefeb = gameObject.transform.FindChild("GameObject").FindChild("genSWAT_LOD0").gameObject;
        DeadBody_Prefeb = gameObject.transform.FindChild("DeadBody (1)").FindChild("GameObject").FindChild("genSWAT_LOD0").gameObject;

        // Both fields point at the object tagged Player; the muzzle methods read its name and aim
        // bullets at its position.
        PlayerBodyRuntime = Player;
        PlayerBody = PlayerBodyRuntime;
        EnemySoldier_Nav = gameObject.GetComponent<UnityEngine.NavMeshAgent>();
        if (EnemySoldier_Nav != null)
            EnemySoldier_Nav.speed = 12;

        FirstTime = true;
        // EnemyType indexes EnemyWeapon, so the array needs an entry at that index. Types 0 and 1
        // set Weapons to 1 and types 2 to 4 set it to 2. StartAnim is 0 or 1, because Random.Range
        // with ints excludes its upper bound.
        switch (EnemyType)
        {
            case 0:
                EnemyWeapon[0].SetActive(true);
                EnemyNosel = EnemyWeapon[0].transform.Find("Nosel").gameObject;
                Enemy_Anim.SetInteger("Weapons", 1);
                Enemy_Anim.SetInteger("StartAnim", Random.Range(0, 2));
                StopFire = .5f;
                Fire = 2.5f;
                Life = 10;
                BulletDamage = 0.05f;
                AnimSpeed = 1;
                // FindWithTag searches the whole scene and returns one active object with the tag;
                // it is hidden here until a shot turns it on.
                PistolMuzzleFlash = GameObject.FindWithTag("Enemy_MuzzleFlash");
                PistolMuzzleFlash.SetActive(false);
                break;
            case 1:
                EnemyWeapon[1].SetActive(true);
                EnemyNosel = EnemyWeapon[1].transform.Find("Nosel").gameObject;
                Enemy_Anim.SetInteger("Weapons", 1);
                Enemy_Anim.SetInteger("StartAnim", Random.Range(0, 2));
                StopFire = 1f;
                Fire = 2f;
                Life = 10;
                BulletDamage = 0.1f;
                AnimSpeed = 1;
                PistolMuzzleFlash.SetActive(false);
                break;
			case 2:
                EnemyWeapon[2].SetActive(true);
                EnemyNosel = EnemyWeapon[2].transform.Find("Nosel").gameObject;
                Enemy_Anim.SetInteger("Weapons", 2);
                Enemy_Anim.SetInteger("StartAnim", Random.Range(0, 2));
                StopFire = 1f;
                Fire = 2.5f;
                Life = 10;
                BulletDamage = 0.1f;
                AnimSpeed = .8f;
                RifleMuzzleFlash = GameObject.FindWithTag("Enemy_MuzzleFlash");
                RifleMuzzleFlash.SetActive(false);
                break;
            case 3:
                EnemyWeapon[3].SetActive(true);
                EnemyNosel = EnemyWeapon[3].transform.Find("Nosel").gameObject;
                Enemy_Anim.SetInteger("Weapons", 2);
                Enemy_Anim.SetInteger("StartAnim", Random.Range(0, 2));
                AnimSpeed = 0.9f;
                StopFire = 1.5f;
                Life = 10;
                Fire = 2f;
                BulletDamage = 0.125f;
                RifleMuzzleFlash = GameObject.FindWithTag("Enemy_MuzzleFlash");
                RifleMuzzleFlash.SetActive(false);
                break;
            case 4:
                EnemyWeapon[4].SetActive(true);
                EnemyNosel = EnemyWeapon[4].transform.Find("Nosel").gameObject;
                Enemy_Anim.SetInteger("Weapons", 2);
                Enemy_Anim.SetInteger("StartAnim", Random.Range(0, 2));
                StopFire = 1.5f;
                Fire = 1.5f;
                Life = 10;
                BulletDamage = 0.15f;
                AnimSpeed = 1.2f;
                RifleMuzzleFlash = GameObject.FindWithTag("Enemy_MuzzleFlash");
                RifleMuzzleFlash.SetActive(false);
                break;
        }

        if (EnemySoldier_Nav != null)
                EnemySoldier_Nav.enabled = false;

        if (PatrolingEnemy)
        {
            Enemy_Anim.SetBool("MoveForward", true);
            MovementWalk_Controller();
        }

        // This speed holds for every type until Enemy_Behaviour switches to the type's AnimSpeed
        // on reaching Des_Pos.
        Enemy_Anim.speed = 0.85f;

        Enemy_Texture();
    }

    /// <summary>
    /// Puts the same texture on the live and dead body meshes: EnemyTexture index 0, 1 or 2 of
    /// SceneManager.Instance for Spring, Snow or Autumn. Any other GPSeason value leaves both
    /// textures unchanged.
    /// </summary>
    void Enemy_Texture()
    {
        switch (PlayerPrefs.GetString("GPSeason"))
        {
            case "Spring":
                EnemyBody_Prefeb.GetComponent<Renderer>().material.mainTexture = SceneManager.Instance.EnemyTexture[0];
                DeadBody_Prefeb.GetComponent<Renderer>().material.mainTexture = SceneManager.Instance.EnemyTexture[0];
                break;

            case "Snow":
                EnemyBody_Prefeb.GetComponent<Renderer>().material.mainTexture = SceneManager.Instance.EnemyTexture[1];
                DeadBody_Prefeb.GetComponent<Renderer>().material.mainTexture = SceneManager.Instance.EnemyTexture[1];
                break;

            case "Autumn":
                EnemyBody_Prefeb.GetComponent<Renderer>().material.mainTexture = SceneManager.Instance.EnemyTexture[2];
                DeadBody_Prefeb.GetComponent<Renderer>().material.mainTexture = SceneManager.Instance.EnemyTexture[2];
                break;
        }
    }

    /// <summary>
    /// Runs only while alive; Die also disables the component, which stops these calls.
    /// </summary>
    void FixedUpdate()
    {
        if (!Dead)
        {
            if (Alert)
            {
                // Ends the patrol loop on every alert tick. This works because Move is only ever
                // started by its string name.
                StopCoroutine("Move");
                Enemy_Anim.SetBool("MoveForward", false);

                switch (EnemyDestination)
                {
                    case 0:
                        // OnAlert makes the one-time setup in each case run on the first alert
                        // tick only.
                        if (!OnAlert)
                        {
                            EnemySoldier_Nav.enabled = true;
                            OnAlert = true;
                        }
                        Enemy0_Behavior();
                        break;
                        
                    case 1:
                    case 2:
                    case 3:
			            // Enemy_Behaviour reads Des_Pos, so it is skipped while none is assigned.
			            if (Des_Pos != null)
			            {
				            Enemy_Behaviour();
			            }
			            if (!OnAlert)
			            {
				            EnemySoldier_Nav.enabled = true;
				            if (Des_Pos != null)
				            {
					            EnemySoldier_Nav.SetDestination(Des_Pos.transform.position);
				            }
				            OnAlert = true;
			            }
			            EnemySoldier_Nav.stoppingDistance = 0.8f;
                        break;
                   
                    // Destination 4 never uses the agent: it turns to the player every tick and
                    // starts the attack and fire cycle once.
                    case 4:
                        {
                            gameObject.transform.LookAt(Player.transform.position);
                            if(!OnAlert)
                            {
                                Enemy_Anim.SetBool("Attack", true);
                                StartCoroutine(Call_Fire());
                                OnAlert = true;
                            }
                        }
                        break;
                }
            }else
            {
                // MoveFro is true during the 5.5 s walking leg of Move, so at 1.25 units per
                // second each leg covers about 6.9 units.
                if(MoveFro)
                {
                    if(OnAlert == false)
                    {
                        transform.Translate(Vector3.forward * 1.25f * Time.deltaTime);
                    }
                }
            }
        }
    }


    void Update()
    {
       
    }

    /// <summary>
    /// Public entry for alerting; the random 0 to 1.2 s delay in AlertNow staggers enemies alerted
    /// at the same moment.
    /// </summary>
    public void TimetoAlert()
    {
        StartCoroutine(AlertNow());
    }

    public IEnumerator AlertNow()
    {
        yield return new WaitForSeconds(Random.Range(0f, 1.2f));
        Alert = true;
    }

    void MovementWalk_Controller()
    {
        MoveFro = true;
        StartCoroutine("Move");
    }

    /// <summary>
    /// Patrol round: walk for 5.5 s, stand for 5 s, turn 180 degrees, then start a new Move by name
    /// through MovementWalk_Controller. A full out-and-back takes 21 s.
    /// </summary>
    IEnumerator Move()
    {
        yield return new WaitForSeconds(5.5f);
        MoveFro = false;
        Enemy_Anim.SetBool("MoveForward", false);
        yield return new WaitForSeconds(5);
        Enemy_Anim.SetBool("MoveForward", true);
        transform.Rotate(0, 180, 0);
        MovementWalk_Controller();
    }

    /// <summary>
    /// Used for destinations 1 to 3 while the agent heads to Des_Pos: walk and face the target,
    /// then switch once to attacking on arrival.
    /// </summary>
    void Enemy_Behaviour()
    {
        if (EnemySoldier_Nav.isActiveAndEnabled)
        {
            // Reached only becomes true after a tick spent more than 1 unit away, so the attack
            // branch needs at least one walking tick first.
            if (EnemySoldier_Nav.remainingDistance > 1.0f && Movement_Check == false)
            {
                Enemy_Anim.SetBool("Walk", true);
                Reached = true;
				gameObject.transform.LookAt(Des_Pos.transform.position);
            }else if(!Movement_Check && Reached)
            {
                Enemy_Anim.SetBool("Walk", false);
                Enemy_Anim.speed = AnimSpeed;
                Enemy_Anim.SetBool("Attack", true);
                StartCoroutine(Call_Fire());
                // With the agent off, later ticks skip this block and only handle strafing and
                // facing.
                EnemySoldier_Nav.enabled = false;
                Movement_Check = true;
            }
        }
        // Call_StopFire sets Right or Left for two seconds at a time; at 1 unit per second each
        // strafe covers about 2 units.
        if (Right)
        {
            transform.Translate(Vector3.right * Time.deltaTime * 1f);
        }
        if (Left)
        {
            transform.Translate(Vector3.left * Time.deltaTime * 1f);
        }
        if (Movement_Check)
        {
			gameObject.transform.LookAt(Player.transform.position);
        }
    }

    /// <summary>
    /// For destination 0 the enemy always faces the player. Beyond 15 units of remaining path it
    /// walks, and StopAllCoroutines cancels the fire cycle. Movement_Check then makes the next tick
    /// within range start Attack and Call_Fire exactly once. FirstTime covers the first tick that
    /// is already within range.
    /// </summary>
    void Enemy0_Behavior()
    {
		gameObject.transform.LookAt(Player.transform.position);

        if (EnemySoldier_Nav.remainingDistance > 15)
        {
            Enemy_Anim.SetBool("Walk", true);
            Enemy_Anim.SetBool("Attack", false);
            StopAllCoroutines();
            Movement_Check = true;
        }
        else
        {
            if (FirstTime)
            {
                Movement_Check = true;
                FirstTime = false;
            }
            if (Movement_Check)
            {
                Enemy_Anim.SetBool("Attack", true);
                Enemy_Anim.SetBool("Walk", false);
                StartCoroutine(Call_Fire());
                Movement_Check = false;
            }
        }
    }

    /// <summary>
    /// Cover half of the fire cycle, chosen by EnemyDestination. With 1 the enemy crouches and the
    /// collider shrinks after 0.5 s. With 2 it strafes right for 2 s, stays in cover, and after 4 s
    /// strafes left for 2 s to return; 3 mirrors this. Any other value only waits. A full cycle
    /// with Call_Fire's 3 s is 3 + 4 + 1 = 8 s for 0 and 1, and 3 + 2 + 4 + 2 + 1 = 12 s for 2 and
    /// 3.
    /// </summary>
    public IEnumerator Call_StopFire()
    {
        switch (EnemyDestination)
        {
            case 0:
                break;
            case 1:
                Enemy_Anim.SetBool("TakeCover", true);
                Enemy_Anim.SetBool("StayinCover", true);
                // Invoke finds the method by name, so Coll_Decrease and Coll_Increase must keep
                // their names.
                Invoke("Coll_Decrease", 0.5f);
                break;

            case 2:
                Enemy_Anim.SetBool("Right", true);
                Right = true;
                yield return new WaitForSeconds(2);
                Enemy_Anim.SetBool("StayinCover", true);
                Enemy_Anim.SetBool("Right", false);
                Right = false;
                break;

            case 3:
                Enemy_Anim.SetBool("Left", true);
                Left = true;
                yield return new WaitForSeconds(2);
                Enemy_Anim.SetBool("StayinCover", true);
                Enemy_Anim.SetBool("Left", false);
                Left = false;
                break;
        }

        yield return new WaitForSeconds(4);
        switch (EnemyDestination)
        {
            case 0:
                break;
            case 1:
                Enemy_Anim.SetBool("TakeCover", false);
                Enemy_Anim.SetBool("StayinCover", false);
                break;
            case 2:
                Enemy_Anim.SetBool("StayinCover", false);
                Enemy_Anim.SetBool("Left", true);
                Left = true;
                yield return new WaitForSeconds(2.0f);
                Enemy_Anim.SetBool("Left", false);
                Left = false;
                break;
            case 3:
                Enemy_Anim.SetBool("StayinCover", false);
                Enemy_Anim.SetBool("Right", true);
                Right = true;
                yield return new WaitForSeconds(2.0f);
                Enemy_Anim.SetBool("Right", false);
                Right = false;
                break;
        }
        yield return new WaitForSeconds(1);
        StartCoroutine(Call_Fire());
        Enemy_Anim.SetBool("Attack", true);
        // Restores the standing collider just after the attack resumes.
        Invoke("Coll_Increase", 0.5f);
    }

    /// <summary>
    /// Attack phase: waits 3 s with Attack as the caller set it, then hands over to Call_StopFire.
    /// Each of the two starts the other, so the loop runs until StopAllCoroutines is called or the
    /// object is destroyed.
    /// </summary>
    public IEnumerator Call_Fire()
    {
        yield return new WaitForSeconds(3);
        StartCoroutine(Call_StopFire());
        Enemy_Anim.SetBool("Attack", false);
        Enemy_Anim.SetBool("Walk", false);

    }

    /// <summary>
    /// Crouched box: a height of 1.05 centred at 0.5 spans local y 0.025 to 1.025, against 0.1 to
    /// 1.5 in Coll_Increase. The object needs a BoxCollider.
    /// </summary>
    public void Coll_Decrease()
    {
        gameObject.GetComponent<BoxCollider>().size = new Vector3(1.25f, 1.05f, 1.25f);
        gameObject.GetComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
    }

    public void Coll_Increase()
    {
        gameObject.GetComponent<BoxCollider>().size = new Vector3(1.25f, 1.4f, 1.25f);
        gameObject.GetComponent<BoxCollider>().center = new Vector3(0, 0.8f, 0);
    }

    /// <summary>
    /// Fires one shot only while alive and while PlayerBodyRuntime is named PlayerBody. Otherwise
    /// it clears Attack and Walk and stops all coroutines, which breaks the Call_Fire and
    /// Call_StopFire loop.
    /// </summary>
    public void Call_Player_Pistol_Muzzle()
    {
        if (!Dead && PlayerBodyRuntime.name == "PlayerBody")
        {
            if (PistolMuzzleFlash != null)
            {
                PistolMuzzleFlash.SetActive(true);
            }
            var B = Instantiate(Bullet, EnemyNosel.transform.position, Quaternion.identity) as GameObject;
            B.tag = "EnemyBullet";
            B.transform.LookAt(PlayerBody.transform.position);
             // Sound plays only when the Sounds preference is exactly the string True.
             if (PlayerPrefs.GetString ("Sounds").Equals ("True")) {
                gameObject.GetComponent<AudioSource> ().PlayOneShot (EnemyFire);
            }
        }else
        {
            Enemy_Anim.SetBool("Attack", false);
            Enemy_Anim.SetBool("Walk", false);
            StopAllCoroutines();
        }
    }

    public void Stop_Player_Pistol_Muzzle()
    {
        if(PistolMuzzleFlash != null)
        {
            PistolMuzzleFlash.SetActive(false);
        }
    }

    /// <summary>
    /// Same gates as the pistol shot, but RifleMuzzleFlash is used without a null check, so Start
    /// must have found it, as it does for types 2 to 4.
    /// </summary>
    public void Call_Player_Rifle_Muzzle()
    {
        if (!Dead && PlayerBodyRuntime.name == "PlayerBody")
        {
            RifleMuzzleFlash.SetActive(true);
            var B = Instantiate(Bullet, EnemyNosel.transform.position, Quaternion.identity) as GameObject;
            switch (EnemyType)
            {
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    break;

            }
            B.tag = "EnemyBullet";
            B.transform.LookAt(PlayerBody.transform.position);
            // Random.Range(0, 3) picks 0, 1 or 2 evenly: an extra degree about local x, one about
            // local z, or nothing. With the fixed degree of pitch after it, the shot ends 2
            // degrees about x, 1 about x and 1 about z, or 1 about x off the line to the player.
            switch (Random.Range(0, 3))
            {
                case 0:
                    B.transform.Rotate(1, 0, 0);
                    break;
                case 1:
                    B.transform.Rotate(0, 0, 1);
                    break;
                case 2:
                    break;
            }
            B.transform.Rotate(1, 0, 0);
            if (PlayerPrefs.GetString("Sounds").Equals("True"))
            {
                gameObject.GetComponent<AudioSource>().PlayOneShot(EnemyFire);
            }
        }
        else
        {
            Enemy_Anim.SetBool("Attack", false);
            Enemy_Anim.SetBool("Walk", false);
            StopAllCoroutines();
        }
    }

    public void Stop_Player_Rifle_Muzzle()
    {
        RifleMuzzleFlash.SetActive(false);
    }

    /// <summary>
    /// Life only drops while the result stays positive; the hit that would reach 0 or below calls
    /// Die instead and leaves Life unchanged. Example: Life 10 takes 4, leaving 6; a hit of 6 gives
    /// 0, so Die runs. DieCheck stops later hits from calling Die again.
    /// </summary>
    public void Damage(int Damage)
    {
       
        if (Life - Damage > 0)
        {
            Life = Life - Damage;
        }
        else
        {

            if (!DieCheck)
                Die();
        }

        // The bar shrinks by a fixed step per hit, whatever the Damage amount: 0.2 for types 0 and
        // 1, 0.1 for the others.
        if (EnemyType == 0 || EnemyType == 1)
        {
            RectTransform rectTransform = EnemyLife.GetComponent<RectTransform>();
            rectTransform.localScale -= new Vector3(0.2f, 0, 0);
        }
        else
        {
            RectTransform rectTransform = EnemyLife.GetComponent<RectTransform>();
            rectTransform.localScale -= new Vector3(.1f, 0, 0);
        }
    }

    /// <summary>
    /// Counts one kill, shows the dead body and schedules the object's destruction 2 s later. Dead
    /// makes the muzzle methods stop firing.
    /// </summary>
    public void Die()
    {
        Debug.Log("Enemy Death");

        EnemySpawnerManager.Instance.SetEnemyKillCounter(1);

        DeadBody.SetActive(true);
        if(gameObject !=null)
            Destroy(gameObject, 2);

        enabled = false;
        gameObject.GetComponent<BoxCollider>().enabled = false;
        if (EnemySoldier_Nav != null)
            EnemySoldier_Nav.enabled = false;
        DestroyedBody.SetActive(false);
        Dead = true;
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            // Random.Range(0, 4) yields 0 to 3, so EnemyDie needs at least four clips.
            gameObject.GetComponent<AudioSource>().PlayOneShot(EnemyDie[Random.Range(0, 4)]);
        }
        DieCheck = true;
        GameConstants.setDailyDeer(1);
        GameConstants.setGameDeer();
        // DeadBody_Weapon is indexed by EnemyType like EnemyWeapon, so it needs an entry at that
        // index.
        Destroy(DeadBody_Weapon[EnemyType]);
    }
}
