/*
 * Tracks one achievement row: progress() reads the counter named by kill_type, target() reads the
 * matching total, and UpdateRecords marks the row Done once progress reaches target, then draws
 * the count, the bar and the button label. The state is a PlayerPrefs string kept under the
 * object's name. ActionBtn refreshes the row, then pays a Done row through GameController, shows a
 * popup and stores Claimed; setReward supplies the type and amount it pays.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An achievement row: progress of its kind against its target, its state under the object's name
/// (NotDone, Done, Claimed) and the button that pays the reward once.
/// </summary>
public class GameAchievementComponents : MonoBehaviour
{
    public Text rewardText;
    public Text TaskTitle;
    public Text taskStatus;
    public Image bar;
    public Button btn;
    public Image RewardIcon;
    public Sprite iconGold;
    public Sprite iconCash;

    public string kill_type;
    public int totalLevel;
    public int totalKill;
    public int totalCash;
    public int totalGold;
    public string rewardType;
    public int rewardValue;

    void Start()
    {
        UpdateRecords();
    }

    /// <summary>
    /// A kind with no case here, rabit among them, counts as 0.
    /// </summary>
    int progress()
    {
        switch (kill_type)
        {
            case "ach_level":
                return PlayerPrefs.GetInt("curr_lvl");
            case "deer":
                return GameConstants.getGameDeer();
            case "ach_cash":
                return PlayerPrefs.GetInt("total_cash");
            case "ach_gold":
                return PlayerPrefs.GetInt("total_gold");
        }
        return 0;
    }

    /// <summary>
    /// If kill_type is unknown, both functions give 0, so UpdateRecords turns a NotDone row Done at
    /// once.
    /// </summary>
    int target()
    {
        switch (kill_type)
        {
            case "ach_level":
                return totalLevel;
            case "deer":
            case "rabit":
                return totalKill;
            case "ach_cash":
                return totalCash;
            case "ach_gold":
                return totalGold;
        }
        return 0;
    }

    public void UpdateRecords()
    {
        Text btnText = btn.GetComponentInChildren<Text>();
        if (PlayerPrefs.GetString(gameObject.name).Equals("NotDone") && progress() >= target())
        {
            PlayerPrefs.SetString(gameObject.name, "Done");
        }
        // Any state but NotDone shows a full bar; the button reads Claim only for Done and Claimed
        // for every other state.
        if (PlayerPrefs.GetString(gameObject.name).Equals("NotDone"))
        {
            taskStatus.text = progress().ToString() + "/" + target().ToString();
            // The 1f makes the division floating point: 3 of 10 fills 0.3 instead of integer 0.
            bar.fillAmount = (progress() * 1f) / target();
            btnText.text = "In Progress";
        }
        else
        {
            taskStatus.text = target().ToString() + "/" + target().ToString();
            bar.fillAmount = 1f;
            btnText.text = PlayerPrefs.GetString(gameObject.name).Equals("Done") ? "Claim" : "Claimed";
        }
    }

    /// <summary>
    /// Another type is stored but changes no text or icon, and ActionBtn pays nothing for it.
    /// </summary>
    public void setReward(string type, int value)
    {
        if (type == "cash")
        {
            rewardText.text = "Cash " + value.ToString();
            RewardIcon.sprite = iconCash;
        }
        else if (type == "gold")
        {
            rewardText.text = "Gold " + value.ToString();
            RewardIcon.sprite = iconGold;
        }
        rewardType = type;
        rewardValue = value;
    }

    public void setTaskTitle(string title)
    {
        TaskTitle.text = title;
    }

    public void ActionBtn()
    {
        UpdateRecords();
        GameController GC = FindObjectOfType<GameController>();
        // A popup is made on every press, then parented under the GameController with its local
        // layout kept.
        GameObject popupObject = Instantiate(GC.popup);
        if (PlayerPrefs.GetString(gameObject.name).Equals("Done"))
        {
            if (rewardType == "cash")
            {
                GC.UpdateCash(rewardValue);
            }
            else if (rewardType == "gold")
            {
                GC.UpdateGold(rewardValue);
            }
            popupObject.GetComponent<PopUp>().setPopUp("Achievement Unlocked!", "Congrats! You got " + rewardValue.ToString() + " " + rewardType + " Reward!", "CONTINUE", "ok");
            // Claimed is stored after payment, so the next press reaches Already Claimed and pays
            // nothing.
            PlayerPrefs.SetString(gameObject.name, "Claimed");
            UpdateRecords();
        }
        else if (PlayerPrefs.GetString(gameObject.name).Equals("Claimed"))
        {
            popupObject.GetComponent<PopUp>().setPopUp("Already Claimed", "You have claimed this reward", "OK", "ok");
        }
        else
        {
            popupObject.GetComponent<PopUp>().setPopUp("Achievement in progress!", "Complete it to claim your reward.", "OK", "ok");
        }
        popupObject.transform.SetParent(GC.gameObject.transform, false);
    }
}
