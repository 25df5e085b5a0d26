/*
 * Drives one daily task row in the task list. The row's GameObject name doubles as its PlayerPrefs
 * key, which holds "NotDone", "Done" or "Claimed". DailyTasks creates the row, seeds that key and
 * passes in the target, reward, title and type. Timer tasks count down in Update from the
 * configured minutes less the stored "Timer" value, while kill tasks compare
 * GameConstants.getDailyDeer against the target whenever Start or UpdateRecords runs. Either path
 * marks the key "Done" once. ActionBtn then pays the reward through the GameController, marks the
 * key "Claimed" and decrements "TotalDailyTask", flagging "DailyTaskAll" as done when none remain.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyTaskComponent : MonoBehaviour {
    public Text rewardText;
    public AudioClip clicked;
    public AudioClip Completed;
    public AudioClip Collected;
    public Text taskStatus;
    public Image bar;
    public Button btn;
    public Text TaskTitle;
    public Sprite icooGold;
    public Sprite iconCash;
    public Image RewardIcon;
    /// <summary>
    /// Compared against "timer" and "kill_target"; it selects both the Start path and the
    /// completion text in OnCompletedUI.
    /// </summary>
    public string taskType;

    
    /// <summary>
    /// Set by setTimerStatus and cleared once Update finds the task done, claimed or expired.
    /// Update does nothing while it is false.
    /// </summary>
    private bool isTime;
    private int totalKill;
    private int kills;
    public float timer;
    public float totalTime;
    private GameController GC;
    private GoogleAnalyticsV4 googleAnalytics;
    /// <summary>
    /// Set when the kill target is first reached, so later refreshes only redraw the completed
    /// state without marking it again or replaying the sound.
    /// </summary>
    private bool isKilled;
    public string rewardType;
    public int rewardValue;

    /// <summary>
    /// Runs each time the row is enabled, including during Instantiate before DailyTasks calls the
    /// setters. The "In Progress" label is overwritten by Update or UpdateKills once the stored
    /// state is known.
    /// </summary>
    void OnEnable()
    {
        Text btnText = btn.GetComponentInChildren<Text>();
        btnText.text = "In Progress";
        GC = GameObject.FindObjectOfType<GameController>();
        btn.interactable = true;
    }
    /// <summary>
    /// Re-runs Start so a kill task re-reads the current kill count.
    /// </summary>
    public void UpdateRecords()
    {
        Start();
    }
    /// <summary>
    /// By the time Start runs, DailyTasks has already set taskType and the target, so the kill
    /// branch sees the final values.
    /// </summary>
    void Start()
    {
        googleAnalytics = GameObject.FindObjectOfType<GoogleAnalyticsV4>();
        if (taskType.Equals("kill_target"))
        {
            UpdateKills();
        }
        
    }
    /// <summary>
    /// Plays a clip only while the stored sound setting is "True", the same rule
    /// ButtonClickActions.click uses.
    /// </summary>
    void Sound(AudioClip aud)
    {
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            GetComponent<AudioSource>().PlayOneShot(aud);
            print("Name Sound of  : " + gameObject.name);
        }
    }
	// Update is called once per frame
	void Update () {
        if (isTime)
        {
            // A task already stored as "Done" skips the countdown and shows the claimable state at
            // once.
            if (PlayerPrefs.GetString(gameObject.name).Equals("Done")) 
            {
                OnCompletedUI();
                btn.interactable = true;
                isTime = false;
            }
            else if (PlayerPrefs.GetString(gameObject.name).Equals("Claimed"))
            {
                // A row found already claimed is subtracted from "TotalDailyTask", which
                // readingData reset to the day's full task count. The total therefore ends at the
                // number of unclaimed tasks.
                Text btnText = btn.GetComponentInChildren<Text>();
                PlayerPrefs.SetInt("TotalDailyTask", PlayerPrefs.GetInt("TotalDailyTask") - 1);
                taskStatus.text = string.Format("{0:0}:{1:00}", 0, 0);
                bar.fillAmount = 1f;
                btnText.text = "Claimed";
                isTime = false;
            }
            else
            {
                // For example, a timer of 125.7 seconds gives mins 2 and secs floor(5.7) = 5,
                // shown as "2:05". With totalTime 300 the bar fills to about 0.42.
                timer -= Time.deltaTime;

                int mins = Mathf.FloorToInt(timer / 60);
                int secs = Mathf.FloorToInt(timer - (mins * 60));
                taskStatus.text = string.Format("{0:0}:{1:00}", mins, secs);
                bar.fillAmount = timer / totalTime;
                if (timer <= 0)
                {
                    isTime = false;
                    // Only a "NotDone" task is promoted, so the completion sound plays once; the
                    // countdown stops either way.
                    if (PlayerPrefs.GetString(gameObject.name).Equals("NotDone"))
                    {
                        PlayerPrefs.SetString(gameObject.name, "Done");
                        Text btnText = btn.GetComponentInChildren<Text>();
                        btnText.text = "Claim";
                        Sound(Completed);
                        OnCompletedUI();
                    }
                }
            }
        }
	}
    /// <summary>
    /// Shows the finished look: a full bar, the "Claim" label, and either "0:00" for timers or
    /// "target/target" for kill tasks.
    /// </summary>
    void OnCompletedUI()
    {

        bar.fillAmount = 1f;
        if (taskType == "timer")
        {
            Text btnText = btn.GetComponentInChildren<Text>();
            btnText.text = "Claim";
            taskStatus.text = string.Format("{0:0}:{1:00}", 0, 0);
        }
        else if (taskType == "kill_target")
        {
            Text btnText = btn.GetComponentInChildren<Text>();
            btnText.text = "Claim";
            taskStatus.text = totalKill.ToString()+"/"+totalKill.ToString();

        }

    }
    public void UpdateKills()
    {
        if (taskType.Equals("kill_target"))
        {
            if (PlayerPrefs.GetString(gameObject.name).Equals("Claimed"))
            {
                taskStatus.text = totalKill.ToString() + "/" + totalKill.ToString();
                Text btnText = btn.GetComponentInChildren<Text>();
                btnText.text = "Claimed";
                // As in Update, a row found already claimed is subtracted from the day's remaining
                // count.
                PlayerPrefs.SetInt("TotalDailyTask", PlayerPrefs.GetInt("TotalDailyTask") - 1);
                bar.fillAmount = 1f;

            }
            else
            {
                if (isKilled)
                {
                    OnCompletedUI();
                }
                else
                {
                    // For example, 3 kills against a target of 10 give a fill of 0.3 and the text
                    // "3/10". Multiplying by 1f makes the division floating point.
                    bar.fillAmount = ((GameConstants.getDailyDeer() * 1f) / totalKill);
                    taskStatus.text = GameConstants.getDailyDeer().ToString() + "/" + totalKill.ToString();
                    if (GameConstants.getDailyDeer() >= totalKill && !isKilled)
                    {
                        taskStatus.text = totalKill.ToString() + "/" + totalKill.ToString();

                        if (PlayerPrefs.GetString(gameObject.name).Equals("NotDone"))
                        {
                            PlayerPrefs.SetString(gameObject.name, "Done");
                            Sound(Completed);
                        }
                        OnCompletedUI();
                        isKilled = true;
                    }

                }
            }
        }

    }

    /// <summary>
    /// time is in minutes. A value of 5 gives totalTime 300 seconds, and with a stored "Timer" of
    /// 120 the countdown starts at 180, so Update shows "3:00" and a fill of 0.6. A stored value
    /// beyond the total leaves timer at or below zero, and the first Update ends the countdown.
    /// </summary>
    public void setTimerStatus(float time)
    {
        totalTime =(time*60f);
        timer = totalTime-PlayerPrefs.GetFloat("Timer");
        print("Game Time : "+PlayerPrefs.GetFloat("Timer")+"  Total Time : "+totalTime);
        isTime = true;
    }
    public void setKillStatus(int totalTarget)
    {
        totalKill = totalTarget;
    }
    /// <summary>
    /// Any type other than "cash" or "gold" leaves the label and icon unchanged but is still
    /// stored, and ActionBtn then pays nothing for it.
    /// </summary>
    public void setReward(string type,int value)
    {
        if (type=="cash")
        {
            rewardText.text = "Cash " + value.ToString();
            RewardIcon.sprite=iconCash;
        }
        else if (type=="gold")
        {
            rewardText.text = "Gold " + value.ToString();
            RewardIcon.sprite = icooGold;
        }
        rewardType = type;
        rewardValue = value;
    }
    public void setTaskTitle(string title)
    {
        TaskTitle.text = title;
    }
    /// <summary>
    /// Acts on the stored state. "NotDone" shows an in-progress popup, "Claimed" shows a notice
    /// whose text depends on whether tasks remain, and "Done" pays the reward and claims the task.
    /// </summary>
    public void ActionBtn()
    {
        Sound(clicked);
        print(PlayerPrefs.GetInt("TotalDailyTask"));
        if (PlayerPrefs.GetString(gameObject.name).Equals("NotDone"))
        {
            GameController GC = GameObject.FindObjectOfType<GameController>();
            GameObject popupObject = GameObject.Instantiate(GC.popup);
            popupObject.name = "TaskNotDone";
            popupObject.GetComponent<PopUp>().setPopUp("Task is in progress!", "Complete it to claim your reward.", "OK", "ok");
			popupObject.gameObject.transform.SetParent(GC.gameObject.transform, false);
        }
        else if (PlayerPrefs.GetString(gameObject.name).Equals("Claimed"))
        {
            GameController GC = GameObject.FindObjectOfType<GameController>();
            GameObject popupObject = GameObject.Instantiate(GC.popup);
            if (PlayerPrefs.GetInt("TotalDailyTask") <= 0)
            {
                popupObject.GetComponent<PopUp>().setPopUp("Already Claimed", "You have claimed this reward \n already Come back tomorrow for more", "OK", "ok");
            }
            else
            {
                popupObject.GetComponent<PopUp>().setPopUp("Already Claimed", "You have claimed this reward", "OK", "ok");
            }
            popupObject.name = "TaskClaimedDone";
            popupObject.gameObject.transform.SetParent(GC.gameObject.transform, false);
            print("Total daily tasks : _ "+PlayerPrefs.GetString("DailyTaskAll") +" _ "+ PlayerPrefs.GetInt("TotalDailyTask").ToString());
        }
        else if (PlayerPrefs.GetString(gameObject.name).Equals("Done"))
        {
            GameController GC = GameObject.FindObjectOfType<GameController>();
            GameObject popupObject = GameObject.Instantiate(GC.popup);
            if (rewardType == "cash")
            {
                GC.UpdateCash(rewardValue);
                string rewardMSG = "Congrats! You got " + rewardValue.ToString() + " Cash Reward!";
                popupObject.GetComponent<PopUp>().setPopUp("Task Completed!", rewardMSG, "CONTINUE", "ok");

            }
            else if (rewardType == "gold")
            {
                GC.UpdateGold(rewardValue);
                string rewardMSG = "Congrats! You got " + rewardValue.ToString() + " Gold Reward!";
                popupObject.GetComponent<PopUp>().setPopUp("Task Completed!", rewardMSG, "CONTINUE", "ok");
                
            }
            popupObject.name = "TaskDone";
            popupObject.gameObject.transform.SetParent(GC.gameObject.transform, false);
            Sound(Collected);
            Text btnText = btn.GetComponentInChildren<Text>();
            btnText.text = "Claimed!";
            // After this, a second press reaches the "Claimed" branch and pays nothing more.
            PlayerPrefs.SetString(gameObject.name, "Claimed");
            PlayerPrefs.SetInt("TotalDailyTask", PlayerPrefs.GetInt("TotalDailyTask") - 1);
            // When the day's last task is claimed, "DailyTaskAll" becomes "Done", which lets
            // DailyTasks.checkDay advance the day. The count is clamped to 0.
            if (PlayerPrefs.GetInt("TotalDailyTask") <= 0)
            {
                PlayerPrefs.SetString("DailyTaskAll", "Done");
                if (googleAnalytics != null)
                    googleAnalytics.LogEvent(new EventHitBuilder()
                        .SetEventCategory(PlayerPrefs.GetString("Day")+"  Task Completed")
                        .SetEventAction("Completed"));
                PlayerPrefs.SetInt("TotalDailyTask",0);
            }
            print("Total daily tasks : _ " +PlayerPrefs.GetString("DailyTaskAll") + " _ "+PlayerPrefs.GetInt("TotalDailyTask").ToString());
        }

    }
}
