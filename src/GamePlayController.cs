/*
 * Runs one hunting round: getCountForAnimal loads the level setup from PlayerPrefs and starts the
 * countdown that Update draws each frame. Score, hit labels and bonus arrive through getScore,
 * getHitPoint and addBonus, which also write the PlayerPrefs keys the results screen reads later.
 * GameOver and OnGameComplete both disable the weapon, set the static isOver flag and fade to
 * black. After a delay they add a loading object bound for "Main", and the "GameStatus" key
 * records which outcome happened. Hud("pause") freezes time and opens a pause menu whose buttons
 * come back through pauseButtonsAction.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GamePlayController : MonoBehaviour
{


    public int size;
    public AudioClip click;
    /// <summary>
    /// Rebuilt on every spawn attempt and holds the last path computed.
    /// </summary>
    NavMeshPath path;

    public GameObject pauseMenu;
    public GameObject BearObj;
    public GameObject DeerObj;
    public GameObject RabitObj;
    public GameObject BoarObj;
    public GameObject GameOver_Image;
    public NavMeshAgent agent;
    public float walkRadius = 25.0f;
    public int total_Animal;
    public int deer;
    public int bear;
    public int stag;
    public int boar;
    public int rabit;
    public float time;
    public GoogleAnalyticsV4 googleAnalytics;
    public AudioSource Musics;

    public GameObject PopObj;
    private bool isGameStarted;
    public Text GameTimerTxt;
    /// <summary>
    /// Static, so it survives scene loads; it stays true after a round ends until GameUp sets it
    /// back to false, and while true Update stops the timer.
    /// </summary>
    public static bool isOver = false;
    public int total_target;
    private bool isLoading;
    public GameObject LoadingObj;
    public GameObject ControllerObj;
    public Text hitText;
    public Text targetText;
    public Text scoreTxt;
    public Image blacky;
    private string action;
    public Text attackTXT;
    private int targetKilled;
    private bool isTimeUp;
    public Text progressTxt;
    private int targetKilledShotgun;
    private int myScore;
    public GameObject CanvasObj;
    /// <summary>
    /// Also set through setPauseStatus; when true, Update returns before touching the timer.
    /// </summary>
    public bool isPause;



    void Awake()
    {

        // Music plays only when the stored value is exactly "True"; any other value stops it.
        if (PlayerPrefs.GetString("Musics").Equals("True"))
        {
            Musics.Play();
        }
        else
        {
            Musics.Stop();
        }
        // Makes the black overlay transparent almost at once; OnGameOver and OnGameUp later fade
        // it back to opaque.
        blacky.CrossFadeAlpha(0.0f, 0.01f, true);
        agent = GetComponent<NavMeshAgent>();
        // Keeps the agent from rotating this transform while it moves.
        agent.updateRotation = false;
    }


    // Use this for initialization
    public void Start()
    {
        
        googleAnalytics = GameObject.FindObjectOfType<GoogleAnalyticsV4>();

        if (googleAnalytics != null)
        {
            googleAnalytics.LogScreen("Game Play Screen");
            googleAnalytics.LogEvent(new EventHitBuilder()
            .SetEventCategory("Game Play  " + PlayerPrefs.GetString("GPSeries") +" Level "+ PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason")+PlayerPrefs.GetString("GPSeries") + "_Level").ToString())
            .SetEventAction("Playing"));
        }

        // Clears the bonus total so addBonus starts this round from zero.
        PlayerPrefs.SetInt("LevelBonus", 0);
        AllAds.Instance.hideBanner();
       // Time.timeScale is global and persists across scene loads, so this undoes the 0 set by
       // Hud("pause") when a pause leads to a reload.
       Time.timeScale = 1;
    }
    void Update()
    {
       if (isPause)
            return;

        if (isGameStarted && !isOver)
        {

            time -= Time.deltaTime;
            // Example: time 125.7 gives minutes 2 and seconds floor(125.7 - 120) = 5, shown as
            // "2:05".
            int minutes = Mathf.FloorToInt(time / 60);
            //Getting the amount of seconds left without the minutes
            int seconds = Mathf.FloorToInt(time - minutes * 60);

            //Added a 0 before the seconds text when its below 10
          
            // Display timer text
            GameTimerTxt.text = string.Format("{0:0}:{1:00}", minutes, seconds);

            // Below one second the countdown clamps to 0 and stops; this block does not itself
            // call GameOver.
            if (time < 1)
            {
                 time = 0;
                 isGameStarted = false;
             

            }
        }

    }

    public void GameOver()
    {
        Debug.Log("Game Over Doneeeeeeeeeeeeee");
        // Find only sees active objects; this runs before OnGameOver deactivates the player 4 s
        // later, as does Game_Done's lookup after 1 s.
        GameObject.Find("Player").GetComponent<WeaponController>().enabled = false;
       
        StartCoroutine(OnGameOver());
        Invoke("Game_Done",1);
        
    }



    /// <summary>
    /// Starts the round: the timer runs only after this sets isGameStarted. stag is not read from
    /// PlayerPrefs and keeps its inspector value.
    /// </summary>
    public void getCountForAnimal()
    {
        time = PlayerPrefs.GetFloat("GPTime");
        isGameStarted = true;
        total_Animal = PlayerPrefs.GetInt("GPDeers") + PlayerPrefs.GetInt("GPBears") + PlayerPrefs.GetInt("GPRabits") + PlayerPrefs.GetInt("GPRhinos");
        deer = PlayerPrefs.GetInt("GPDeers");
        bear = PlayerPrefs.GetInt("GPBears");
        boar = PlayerPrefs.GetInt("GPRhinos");
        rabit = PlayerPrefs.GetInt("GPRabits");


        if (PlayerPrefs.GetString("GPSeries").Equals("Rifle"))
        {
            // Rifle levels exclude rabbits from the target, e.g. 5 deer, 2 bears, 3 rabbits, 1
            // rhino gives 11 animals and a target of 8.
            targetText.text = (total_Animal - PlayerPrefs.GetInt("GPRabits")).ToString();
            progressTxt.text = "Animal(s) Remaining";
            total_target = (total_Animal - PlayerPrefs.GetInt("GPRabits"));

        }
        else if (PlayerPrefs.GetString("GPSeries").Equals("Sniper"))
        {
            // Sniper levels count deer only; targetKilled is subtracted from the deer total.
            targetText.text = (PlayerPrefs.GetInt("GPDeers") - targetKilled).ToString();
            progressTxt.text = "Deer(s) Remaining";
            total_target = PlayerPrefs.GetInt("GPDeers");

        }






        // Sets the destination to the current position, so the agent stays where it is.
        agent.SetDestination(gameObject.transform.position);
    }



    IEnumerator spawn()
    {
        yield return new WaitForSeconds(0f);
        // Picks a random point within walkRadius of this object; SamplePosition then snaps it to
        // the nearest NavMesh point within the same radius.
        Vector3 randomDirection = Random.insideUnitSphere * walkRadius;
        randomDirection += transform.position;
        path = new NavMeshPath();
        NavMeshHit hit;
        if (NavMesh.SamplePosition(randomDirection, out hit, walkRadius, NavMesh.AllAreas))
        {

            NavMesh.CalculatePath(transform.position, hit.position, NavMesh.AllAreas, path);

            if (path != null)
            {
            }



        }
        else
        {
            // If no NavMesh point is found, it retries in a fresh coroutine until one is.
            StartCoroutine(spawn());
        }
    }





    /// <summary>
    /// Spawns one animal per call in a fixed priority: rabbits, then deer, bears, stags (using the
    /// deer prefab), then boars. It gives the animal a random yaw and decrements that species'
    /// counter. While any counter is still positive, it starts another spawn attempt. Example:
    /// rabit 1 and deer 2 spawn a rabbit first, leaving 2 remaining.
    /// </summary>
    void spawningIt(Vector3 point)
    {

        if (rabit > 0)
        {


            rabit -= 1;
            Instantiate(RabitObj, point, Quaternion.Euler(0, UnityEngine.Random.Range(-360, 360), 0));
        }
        else
        {
            if (deer > 0)
            {

                deer -= 1;
                Instantiate(DeerObj, point, Quaternion.Euler(0, UnityEngine.Random.Range(-360, 360), 0));

            }
            else
            {


                if (bear > 0)
                {
                    bear -= 1;
                    Instantiate(BearObj, point, Quaternion.Euler(0, UnityEngine.Random.Range(-360, 360), 0));

                }
                else
                {
                    if (stag > 0)
                    {
                        stag -= 1;
                        Instantiate(DeerObj, point, Quaternion.Euler(0, UnityEngine.Random.Range(-360, 360), 0));
                    }
                    else
                    {


                        if (boar > 0)
                        {

                            boar -= 1;
                            Instantiate(BoarObj, point, Quaternion.Euler(0, UnityEngine.Random.Range(-360, 360), 0));

                        }


                    }

                }
            }
        }






        // Recomputed from the live counters, so this overwrites the total set in
        // getCountForAnimal.
        total_Animal = rabit + bear + deer + boar + stag;

        if (total_Animal <= 0)
        {

            return;
        }




        StartCoroutine(spawn());
    }




    

   /// <summary>
   /// Timeline: status and isOver are set and controls hidden at once; at 1 s a 2 s fade to black
   /// starts; at 4 s the player is deactivated and the loading object is added.
   /// </summary>
   public  IEnumerator OnGameOver()
    {
        PlayerPrefs.SetString("GameStatus", "GameOver");
        isOver = true;
        Debug.Log("OnGame Over");
       
        ControllerObj.SetActive(false);
        yield return new WaitForSeconds(1);
        blacky.CrossFadeAlpha(1f, 2, true);
        yield return new WaitForSeconds(3);
        GameObject.Find("Player").SetActive(false);
        showLoadingBar("gameover");

    }

    public void addBonus(int value)
    {
        // Accumulates in PlayerPrefs rather than a field so GameUp can show and pay it out.
        PlayerPrefs.SetInt("LevelBonus",PlayerPrefs.GetInt("LevelBonus")+value);
    }
    public void getHitPoint(string name)
    {
        // Each call starts its own delayed fade-out, so rapid hits can fade the label earlier than
        // 2 s after the latest one.
        hitText.text = name+" Shot";
        hitText.CrossFadeAlpha(1f, 0.2f, true);

        StartCoroutine(delayed());
        
        
    }

    IEnumerator delayed()
    {
        yield return new WaitForSeconds(2f);
        hitText.CrossFadeAlpha(0f, 0.2f, true);
    }

    public void getScore(int score)
    {
        myScore += score;
        scoreTxt.text = myScore.ToString();
        // Mirrors the running total to "PlayerGameScore", which GameUp displays and then deletes.
        PlayerPrefs.SetInt("PlayerGameScore", myScore);
    }
  
    public void OnGameComplete()
    {

        
        StartCoroutine(OnGameUp());
        GameObject.Find("Player").GetComponent<WeaponController>().enabled = false;

        Invoke("Game_Done",1);


    }

  

    /// <summary>
    /// Runs 1 s after either ending, while the player is still active, so the crosshair lookup
    /// succeeds.
    /// </summary>
    private void Game_Done()
    {
        GameOver_Image.GetComponent<Animator>().SetBool("GameOver", true);
        AllAds.Instance.ShowUnityAds();

        GameObject.Find("Player").GetComponentInChildren<WeaponLauncher>().ShowCrosshair = false;
    }

    IEnumerator OnGameUp()
    {
        isOver = true;
        ControllerObj.SetActive(false);
        PlayerPrefs.SetString("GameStatus", "GameUp");
        isGameStarted = false;
        // Unlocks the next level only when the completed count is exactly one above the played
        // level. Example: LevelComp 3 and Level 2 give a difference of 1, so LevelComp becomes 4.
        // Replaying an older level leaves it unchanged.
        if (PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level") == 1)
        {
            PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp", PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") + 1);
        }


        yield return new WaitForSeconds(1);
        blacky.CrossFadeAlpha(1f, 2f, true);
        AllAds.Instance.ShowUnityAds();
        yield return new WaitForSeconds(3);
        GameObject.Find("Player").SetActive(false);
        showLoadingBar("gameup");
    }

    /// <summary>
    /// "paused" relies on action being set by pauseButtonsAction just before the call; "gameover"
    /// and "gameup" always load "Main"; any other status does nothing. Each branch that loads adds
    /// this level's play time to the "Timer" key.
    /// </summary>
    public void showLoadingBar(string gameStatus)
    {
        if (gameStatus.Equals("paused"))
        {
            GameObject loadingObj = Instantiate(LoadingObj);
            loadingObj.name = "Loading...";
            if (action.Equals("replay"))
            {
                PlayerPrefs.SetFloat("Timer",PlayerPrefs.GetFloat("Timer")+Time.timeSinceLevelLoad);
                // Replay reloads the current scene by name.
                loadingObj.GetComponent<Loading>().levelName(Application.loadedLevelName);
            }
            else if (action.Equals("main"))
            {
                PlayerPrefs.SetFloat("Timer", PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
                loadingObj.GetComponent<Loading>().levelName("Main");
                PlayerPrefs.SetString("GameStatus", "NONE");
            }
            // Parenting with worldPositionStays false keeps the loading prefab's UI layout
            // relative to the canvas.
            loadingObj.gameObject.transform.SetParent(CanvasObj.transform, false);

        }
        else if (gameStatus.Equals("gameover") || gameStatus.Equals("gameup"))
        {
            action = gameStatus;
            GameObject loadingObj = Instantiate(LoadingObj);
            loadingObj.name = "Loading...";
            PlayerPrefs.SetFloat("Timer", PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
            
                loadingObj.GetComponent<Loading>().levelName("Main");
            loadingObj.gameObject.transform.SetParent(CanvasObj.transform, false);


        }
    }


    public void pauseButtonsAction(string type)
    {
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            // Plays the click only when "Sounds" is exactly "True"; only "replay" and "main" are
            // acted on.
            GetComponent<AudioSource>().PlayOneShot(click);
        }
        if (type.Equals("replay"))
        {
            action = type;
            showLoadingBar("paused");
       

        }
        else if (type.Equals("main"))
        {
            action = type;
            showLoadingBar("paused");
          
        }
    }

    public void setPauseStatus(bool status)
    {
        isPause = status;
    }

    public bool getPauseStatus()
    {
        return isPause;
    }

    public void Hud(string name)
    {

        if (name.Equals("pause"))
        {
            if (PlayerPrefs.GetString("Sounds").Equals("True"))
            {

                GetComponent<AudioSource>().PlayOneShot(click);
            }
            // Freezes scaled time and deactivates the player before opening the menu; Start
            // restores the time scale after the next scene load.
            Time.timeScale = 0;
            GameObject.Find("Player").SetActive(false);
            AllAds.Instance.ShowHeyzApp();
            isPause = true;
            GameObject menuObject = Instantiate(pauseMenu);
            menuObject.transform.SetParent(CanvasObj.transform, false);
            menuObject.name = "PauseMenu";
        }
    }
}
