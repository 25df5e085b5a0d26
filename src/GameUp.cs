/*
 * Shows the results screen after a round, choosing its layout from the "GameStatus" key that
 * GamePlayController wrote. On "GameUp" it applies XP and score at once through GameController and
 * then animates the XP bar in Update. On "GameOver" it shows bonus and score with the collect
 * button already visible. collectReward and Continue pay out currency, clear the static isOver
 * flag and call reset. reset deletes the round's keys, may show a review prompt and destroys the
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameUp : MonoBehaviour
{
    public GameController GameC;
    public Text LevelRewardCash, LevelRewardGold, BonusRewardCash, XPReward, XPNeededTxt, LvLTxt, ScoreTxt;
    public int cashreward, goldreward, bonus, xp, score;
    private string series;
    public Image xpBar;
    public GameObject CollectButtton;
    public ParticleSystem LvLParticles;
    public int xpBoost;
    public int targetXp;
    private bool isBoost;
    private GoogleAnalyticsV4 googleAnalytics;
    private float timer;


    void OnEnable()
    {
     
    }

    // Use this for initialization
    void Start()
    {
        // Seeds the review prompt keys on first run so reset can compare them.
        if (!PlayerPrefs.HasKey("Review"))
        {
            PlayerPrefs.SetString("Review", "NotDone");
        }
        if (!PlayerPrefs.HasKey("ReviewCount"))
        {
            PlayerPrefs.SetInt("ReviewCount", 0);
        }
        GameC = FindObjectOfType<GameController>();
        googleAnalytics = FindObjectOfType<GoogleAnalyticsV4>();
        if (PlayerPrefs.GetString("GameStatus").Equals("GameUp"))
        {
            LevelRewardCash.text = PlayerPrefs.GetInt("CashReward").ToString();
            LevelRewardGold.text = PlayerPrefs.GetInt("GoldReward").ToString();
            BonusRewardCash.text = PlayerPrefs.GetInt("LevelBonus").ToString();
            ScoreTxt.text = PlayerPrefs.GetInt("PlayerGameScore").ToString();
            googleAnalytics.LogEvent(new EventHitBuilder()
            .SetEventCategory("Game Completed  " + PlayerPrefs.GetString("GPSeries") + " Level " + PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level").ToString())
            .SetEventAction("Completed"));
            // XP and score are granted here up front; the bar in Update only animates the result.
            GameC.UpdateXP(PlayerPrefs.GetInt("XpReward"));
            GameC.UpdateScore(PlayerPrefs.GetInt("PlayerGameScore"));

            // Starts the bar animation toward the XP reward and hides collect until it ends.
            isBoost = true;
            targetXp = PlayerPrefs.GetInt("XpReward");
            XPNeededTxt.text = PlayerPrefs.GetInt("XpReward").ToString() + "/" + GameC.nextTargetXp.ToString();
            CollectButtton.SetActive(false);
        }
        else if (PlayerPrefs.GetString("GameStatus").Equals("GameOver"))
        {
            BonusRewardCash.text = PlayerPrefs.GetInt("LevelBonus").ToString();
            ScoreTxt.text = PlayerPrefs.GetInt("PlayerGameScore").ToString();
            CollectButtton.SetActive(true);
            googleAnalytics.LogEvent(new EventHitBuilder()
            .SetEventCategory("Game Over  " + PlayerPrefs.GetString("GPSeries")+" Level "+ PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level").ToString())
            .SetEventAction("Failed"));
        }
        // Counts results screens; reset shows the review prompt once this exceeds 2, i.e. on the
        // third screen, then resets it to 0.
        PlayerPrefs.SetInt("ReviewCount", PlayerPrefs.GetInt("ReviewCount") + 1);
    }

    // Update is called once per frame
    void Update()
    {

        if (isBoost)
        {
            timer += Time.deltaTime;
            // timer is never reset, so after the first half second xpBoost rises by one every
            // frame.
            if (timer >= 0.5f)
            {
                xpBoost++;
                // Example: xpBoost 30 against nextTargetXp 120 fills a quarter of the bar.
                xpBar.fillAmount = (xpBoost * 1f) / GameC.nextTargetXp;
                XPReward.text = "LvL " + GameC.currentLvl;
                XPNeededTxt.text = xpBoost + "/" + GameC.nextTargetXp;
                // Reaching the level threshold fills the bar, plays particles and ends the
                // animation.
                if (xpBoost >= GameC.nextTargetXp)
                {
                    xpBar.fillAmount = 1;
                    isBoost = false;
                    LvLParticles.Play(true);
                    XPReward.text = "LvL " + GameC.currentLvl;
 

                }
                else
                {
                    LvLParticles.Stop(true);
                }

                // Clamps at the reward and reveals collect, e.g. reward 50 with threshold 120
                // stops at about 0.42 fill.
                if (xpBoost >= targetXp)
                {
                    xpBoost = targetXp;
                    isBoost = false;
                    CollectButtton.SetActive(true);

                }

            }

           



        }


      



    }

    public void collectReward()
    {
        
            // Pays the level cash reward plus bonus, and the gold reward, before the keys are
            // cleared.
            GameC.UpdateCash(PlayerPrefs.GetInt("CashReward") + PlayerPrefs.GetInt("LevelBonus"));

            GameC.UpdateGold(PlayerPrefs.GetInt("GoldReward"));

        GamePlayController.isOver = false;
        reset();
  

    }
    public void Continue()
    {

       

        // Pays only the bonus and re-applies the stored score.
        GameC.UpdateCash(PlayerPrefs.GetInt("LevelBonus"));


        GameC.UpdateScore(PlayerPrefs.GetInt("PlayerGameScore"));

        GamePlayController.isOver = false;
        reset();

       

    }
     private void reset()
    {
        // Broadcast runs before the keys are deleted, so the round's values are still stored when
        // UpdateRecords is sent.
        updateAchAndTasks();
        PlayerPrefs.DeleteKey("CashReward");
        PlayerPrefs.DeleteKey("GoldReward");
        PlayerPrefs.DeleteKey("LevelBonus");
        PlayerPrefs.DeleteKey("GameStatus");
        PlayerPrefs.DeleteKey("XpReward");
        PlayerPrefs.DeleteKey("PlayerGameScore");
        if (PlayerPrefs.GetString("Review") == "NotDone" && PlayerPrefs.GetInt("ReviewCount") > 2)
        {
            GameObject popupObj = Instantiate(GameC.popup);
            popupObj.GetComponent<PopUp>().setPopUp("Do you like the game?", "Please take a minute of your time to Review our game on the Google Playstore!", "REVIEW", "review");
            popupObj.gameObject.transform.SetParent(GameC.gameObject.transform, false);
            PlayerPrefs.SetInt("ReviewCount", 0);
        }
        // The short delay lets the popup parenting above finish before this screen is removed.
        Destroy(this.gameObject, 0.2f);
    }
    private void updateAchAndTasks()
    {
        GameC.gameObject.BroadcastMessage("UpdateRecords");
    }


}
