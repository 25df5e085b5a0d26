/*
 * Runs the daily spin wheel screen: it decides whether the free spin or the buy panel shows,
 * starts a spin through refBonus, settles the cost when spinComplete is called back, grants the
 * reward and records when the free spin was used. Awake finds DailySpinManager, StoreManager and
 * GameController in the scene, and every later method uses them directly, so they must exist
 * before this object wakes. Update re-reads manager.isSpinAvailable every frame, so the panels and
 * the countdown follow the manager's flag rather than the button handlers. ProbabilityController
 * is a separate static helper that picks an index from a list of weights.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailySpinUIController : MonoBehaviour
{
    public DailyBonusController refBonus;
    public Button playBtn;
    public Button buyspinBtn;
    public   GameObject rewardPanel;
    public   GameObject ClaimPanel;
    DailySpinManager manager;
    StoreManager storeManager;
    GameController GC;
    public Text rewardText;
    public Text rewardText2;
    /// <summary>
    /// Cached stored-spin count. Within this class it is set only in CheckandSpin and after a
    /// stored spin is used in spinComplete, and spinComplete branches on this cached value rather
    /// than on a fresh store read.
    /// </summary>
    int spinsAvailable;
    public Text RemaingingSpins;
    public GameObject BuyPanel,FreeSpinPanel,TimerPanel;
    public Text HR,Min,Sec;
    /// <summary>
    /// Set to true by a Play press and to false by buySpin; rewardOK records LastSpin only while
    /// this is true.
    /// </summary>
    public bool isFreeSpin;
    void Awake()
    {
        manager = FindObjectOfType<DailySpinManager>();
        storeManager = FindObjectOfType<StoreManager>();
        GC = FindObjectOfType<GameController>();
    }

    /// <summary>
    /// Sets the buttons and panels once from the manager's flag; buyspinBtn is re-enabled in both
    /// cases, so a paid spin is always offered.
    /// </summary>
    public void CheckandSpin()
    {

        spinsAvailable = storeManager.GetTotalSpins();
        if (manager.isSpinAvailable)
        {
                playBtn.interactable = true;
            FreeSpinPanel.SetActive(true);
            BuyPanel.SetActive(false);
            Debug.Log("Check and spin if");
        }
        else
        {
            playBtn.interactable = false;
            FreeSpinPanel.SetActive(false);
            BuyPanel.SetActive(true);
            Debug.Log("Check and spin else");

        }

        buyspinBtn.interactable = true;

    }
   
    void Start()
    {
        // Seeds TotalSpins with 1 when the key is missing. The check below reads the raw key,
        // while the label text comes from storeManager.
        if (!PlayerPrefs.HasKey("TotalSpins"))
        {
            PlayerPrefs.SetInt("TotalSpins", 1);
            RemaingingSpins.text = "Remaining Spins  " + storeManager.GetTotalSpins();
        }

        if (PlayerPrefs.GetInt("TotalSpins")<1)
        {
            playBtn.interactable = false;
            RemaingingSpins.text = "Remaining Spins  0";
        }
        else
            RemaingingSpins.text = "Remaining Spins  " + storeManager.GetTotalSpins();


        CheckandSpin();
        Debug.LogError("Play total spins " + storeManager.GetTotalSpins());
    }
    void Update()
    {
        Debug.Log("Play total spins " + storeManager.GetTotalSpins());
        RemaingingSpins.text = "Remaining Spins  " + storeManager.GetTotalSpins();
        // This is the same seeding as in Start, repeated every frame, so the key comes back on the
        // next frame if it is ever removed.
        if (!PlayerPrefs.HasKey("TotalSpins"))
        {
            PlayerPrefs.SetInt("TotalSpins", 1);
            RemaingingSpins.text = "Remaining Spins  " + storeManager.GetTotalSpins();
        }


        // While the free spin is locked, shows time left as 24 h minus the manager's counts;
        // e.g. 5, 10 and 20 show 18:49:40, and 5, 10 and 0 show 18:50:0.
        if (!manager.isSpinAvailable)
        {
            // 86400 is the number of seconds in a day. The manager's three counts are folded into
            // seconds, then split back with / 3600, / 60 % 60 and % 60.
            int left = 86400 - (manager.hours() * 3600 + manager.Min() * 60 + manager.Sec());
            HR.text = (left / 3600).ToString();
            Min.text = ":" + (left / 60 % 60).ToString();
            Sec.text = ":" + (left % 60).ToString();


            FreeSpinPanel.SetActive(false);
            BuyPanel.SetActive(true);
        }
        else
        {
            HR.text = "00";
            Min.text = ": 00";
            Sec.text = ": 00";

            FreeSpinPanel.SetActive(true);
            BuyPanel.SetActive(false);
            playBtn.interactable = true;

        }

        Debug.Log("isSpinAvailable =" + manager.isSpinAvailable);
    }

    /// <summary>
    /// Play starts a spin when storeManager reports any spins, and buySpin goes through the coin
    /// check; Exit and any unknown string do nothing.
    /// </summary>
    public void ButtonPressed(string action)
    {
        switch (action)
        {
            default:
                break;
            case "Exit":
                break;
            case "Play":
                Debug.Log("ButtonPressed " + storeManager.GetTotalSpins());
                if (storeManager.GetTotalSpins()<=0)
                {

                    // Parenting with worldPositionStays false keeps the popup's prefab-local
                    // position, rotation and scale under the GameController object.
                    GameObject pop = Instantiate(FindObjectOfType<GameController>().popup);

                    pop.GetComponent<PopUp>().setPopUp("Warning", "Sorry ! \n\n You are out of Spins now.\nWatch Video to earn Free Spin.", "Watch Video", "FreeSpinVideo");
                    pop.gameObject.transform.SetParent(FindObjectOfType<GameController>().gameObject.transform, false);
                }
                else
                {
                    // Both buttons stay disabled while the wheel turns; spinComplete enables them
                    // again.
                    playBtn.interactable = false;
                    buyspinBtn.interactable = false;
                    refBonus.ChoiceRandom(true);

                }

                // Set whether or not the spin started; rewardOK reads it later.
                isFreeSpin = true;
                break;
            case "buySpin":
                isFreeSpin = false;
                checkAndSpin();
                break;
        }
    }

    /// <summary>
    /// Paid spin. It needs at least 10 coins and passes 3 to consumeCoins: with 9 coins the
    /// out-of-gold popup opens, and with 10 the spin starts through ChoiceRandom(false). It is
    /// distinct from the public CheckandSpin despite the similar name.
    /// </summary>
    void checkAndSpin()
    {
        if (storeManager.GetTotalCoinsCount() >= 10)
        {
            refBonus.ChoiceRandom(false);
            buyspinBtn.interactable = false;
            playBtn.interactable = false;
            storeManager.consumeCoins(3);

        }
        else
        {
            GameObject pop = Instantiate(FindObjectOfType<GameController>().popup);

            pop.GetComponent<PopUp>().setPopUp("Warning", "Sorry ! \n\n You are out of Gold now.\nWatch Video to earn Free Spin.", "Watch Video", "FreeSpinVideo");

            pop.gameObject.transform.SetParent(FindObjectOfType<GameController>().gameObject.transform, false);
        }


        RemaingingSpins.text = "Remaining Spins  " + storeManager.GetTotalSpins();
    }

    /// <summary>
    /// useSpin false skips spin accounting. With useSpin true a stored spin is used if one was
    /// counted, otherwise the daily free spin is marked used through UpdateNextDay.
    /// </summary>
    public void spinComplete(int choice,bool useSpin=true)
    {
        if (useSpin)
        {

            // If spinsAvailable is 2, one spin is consumed and the new total is cached; if it is
            // 0, UpdateNextDay is called instead.
            if (spinsAvailable <= 0)
            {
                manager.UpdateNextDay();
            }
            else
            {
                storeManager.consumeSpin();
                spinsAvailable = storeManager.GetTotalSpins();
            }
        }

        if (manager.isSpinAvailable)
        {
            playBtn.interactable = true;
        }
            buyspinBtn.interactable = true;
       
        showRewardPopUp(choice);
        playBtn.interactable = true;
        RemaingingSpins.text = "Remaining Spins  " + storeManager.GetTotalSpins();
        Debug.Log("Spin Complete");
    }

    /// <summary>
    /// id is the wheel segment; 6 and 7 grant nothing and say so, unknown ids grant nothing and
    /// leave rewardText2 as it was.
    /// </summary>
    void showRewardPopUp(int id)
    {
        // Each case writes the message and applies the reward at once. PlayerPrefs.GetInt returns
        // 0 for a missing key, so the first Missiles or Medkit reward counts up from 0.
        switch (id)
        {
            default:
                break;
            case 1:
                rewardText2.text = "you have got 500 Cash";
                storeManager.addCash(500);
                break;
            case 3:
                rewardText2.text = "You have got 2 RPGS";
                PlayerPrefs.SetInt("Missiles", PlayerPrefs.GetInt("Missiles") + 2);
                break;
            case 2:
                rewardText2.text = "You have got a 200 Cash";
                storeManager.addCash(200);

                break;
            case 4:
                rewardText2.text = "you have got 2 Gold";
                storeManager.addCoins(2);
                break;
            case 5:
                rewardText2.text = "you have got 1 Medkit";
                PlayerPrefs.SetInt("Medkit", PlayerPrefs.GetInt("Medkit") + 1);
                break;
            case 7:
                rewardText2.text = "Better luck next time";
                break;
            case 8:
                rewardText2.text = "you have got 5 Gold";
                storeManager.addCoins(5);
                break;
            case 6:
                rewardText2.text = "Better luck next time";
                break;
        }
        // The panel opens for every id, unknown ones included.
        rewardPanel.SetActive(true);
        RemaingingSpins.text = "Remaining Spins  " + storeManager.GetTotalSpins();
    }

    public void rewardOK()
    {
        rewardPanel.SetActive(false);
        ClaimPanel.SetActive(true);
        GC.UpdateGold(0);
        GC.UpdateCash(0);
        RemaingingSpins.text = "Remaining Spins  " + storeManager.GetTotalSpins();
        if (isFreeSpin)
        {
            // Stored as the ToBinary long in text form, so reading it back needs long.Parse and
            // DateTime.FromBinary. Paid spins leave the previous timestamp untouched.
            PlayerPrefs.SetString("LastSpin", System.DateTime.Now.ToBinary().ToString());
        }
        // Order matters here. CheckatStart runs after SpinAvailable is written, and the flag is
        // forced false afterwards, so whatever CheckatStart set, Update shows the locked timer
        // from the next frame.
        PlayerPrefs.SetString("SpinAvailable", "true");
        manager.CheckatStart();
        manager.isSpinAvailable = false;



    }
    public void ClaimPanelOff()
    {
        ClaimPanel.SetActive(false);
    }
}


/// <summary>
/// Static weighted picker: the weights are fractions whose sum must not exceed 1.
/// </summary>
public class ProbabilityController {
    public static int ChoiceRandom(BonusItem[] items) {

        // Sorts the caller's array in place with the comparison negated, which reverses
        // BonusItem's own ordering, so the returned index refers to the sorted array.
        Array.Sort<BonusItem>(items, delegate (BonusItem x, BonusItem y) {
            return -x.CompareTo(y);
        });

        float[] probabilities = new float[items.Length];

        for (int i = 0; i < items.Length; i++) {
            probabilities[i] = items[i].Percent;
        }

        return GetRandom(probabilities);
    }

    /// <summary>
    /// Walks the weights cumulatively, and the draw is scaled by the total, so weights that sum
    /// below 1 act as relative. With {0.5, 0.3, 0.2} and a draw of 0.65: 0.65 &gt; 0.5, subtracting
    /// gives 0.15, and 0.15 &lt;= 0.3, so it returns 1.
    /// </summary>
    public static int GetRandom(float[] probability) {

        float total = 0;

        for (int i = 0; i < probability.Length; i++) {
            total += probability[i];
        }

        // A total over 1 throws rather than being normalised.
        if (total > 1) {
            throw new Exception("Overall probability is greater than 1");
        }

        float random = UnityEngine.Random.value * total;

       for (int i = 0; i < probability.Length; i++) {
            if (random <= probability[i]) {
                return i;
            }
            else {
                random -= probability[i];
            }
        }

        // Reached if float rounding leaves a remainder after the last weight, or with an empty
        // array, where it returns -1.
        return probability.Length - 1;
    }
}
