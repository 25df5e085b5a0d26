/*
 * Routes UI button presses and the sound and music toggles of a menu scene. Sound and music
 * preferences persist in PlayerPrefs as the strings "True" or "False". Awake seeds them and
 * applies them to the toggles and the music source, and every later click sound reads the stored
 * value again. actionOfButton takes a string key from each button and does one of several things:
 * opens a menu or task panel through the GameController, swaps the two shop panels, loads a scene,
 * opens a web page, or spends stored cash or gold on medkits and missiles. Purchases report their
 * outcome with popups built from the controller's popup prefab, and the success popup also
 * refreshes the cash and gold labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickActions : MonoBehaviour
{
    /// <summary>
    /// Start reassigns GC from the scene, so any inspector value is replaced. actionOfButton relies
    /// on Start having run first.
    /// </summary>
    public GameController GC;
    public Toggle Sounds;
    public Toggle Musics;
    public AudioSource MusicSource;
    public AudioClip ClickSound;
    /// <summary>
    /// Found in Start and null when the scene has no such component. Only some branches below check
    /// it before use.
    /// </summary>
    public GoogleAnalyticsV4 googleAnalytics;
    /// <summary>
    /// Obj_MK and Obj_M are the two panels switched by the "btn_MK" and "btn_M" keys; each key
    /// leaves exactly one of them active.
    /// </summary>
    public GameObject Obj_MK;
    public GameObject Obj_M;

    // Use this for initialization
    void Awake()
    {

        // A missing key defaults to "True", so both audio options start enabled on a first run.
        // This must happen before musicSetting and soundSetting read the keys.
        if (!PlayerPrefs.HasKey("Sounds"))
        {
            PlayerPrefs.SetString("Sounds", "True");
            
        }
        if (!PlayerPrefs.HasKey("Musics"))
        {
            PlayerPrefs.SetString("Musics", "True");

        }

        musicSetting();
        soundSetting();
    }
	/// <summary>
	/// Start runs after every Awake, so the toggles and music are already applied when GC and the
	/// analytics component are looked up here.
	/// </summary>
	void Start () {
        GC=GameObject.FindObjectOfType<GameController>();
        
        googleAnalytics = GameObject.FindObjectOfType<GoogleAnalyticsV4>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Plays ClickSound through this object's AudioSource only while the stored "Sounds" value is
    /// exactly "True". The preference is read on every call, so a change made by setSound applies
    /// to the next click without any refresh.
    /// </summary>
    public void click()
    {
            if (PlayerPrefs.GetString("Sounds").Equals("True"))
                GetComponent<AudioSource>().PlayOneShot(ClickSound);
    }
    /// <summary>
    /// Starts or stops MusicSource and mirrors the stored state on the Musics toggle. Any stored
    /// value other than "True" counts as off.
    /// </summary>
    void musicSetting()
    {
        if (PlayerPrefs.GetString("Musics").Equals("True"))
        {
            MusicSource.Play();
            Musics.isOn = true;
        }
        else
        {
            MusicSource.Stop();
            Musics.isOn = false;
        }
    }
    /// <summary>
    /// Only mirrors the stored sound state on the Sounds toggle. No audio starts or stops here,
    /// because click sounds check the preference when they play.
    /// </summary>
    void soundSetting()
    {
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            
            Sounds.isOn = true;
        }
        else
        {
            
            Sounds.isOn = false;
        }
    }
    /// <summary>
    /// bool.ToString gives "True" or "False", which matches the string compared in click and
    /// soundSetting. Unlike setMusic, nothing is re-applied, since click reads the key each time.
    /// </summary>
    public void setSound(bool s)
    {
        PlayerPrefs.SetString("Sounds", s.ToString());
        print("Sound is " + s.ToString());
    }
    /// <summary>
    /// Stores the choice and immediately starts or stops the music through musicSetting.
    /// </summary>
    public void setMusic(bool m)
    {
        PlayerPrefs.SetString("Musics", m.ToString());
        musicSetting();
        print("Music is " + m.ToString());
    }
    /// <summary>
    /// Dispatches on an exact, case-sensitive key; an unknown key does nothing. The "Spin" test
    /// stands apart from the else-if chain after it, so that chain is still checked afterwards, but
    /// "Spin" matches none of its keys and no second action runs.
    /// </summary>
    public void actionOfButton(string btn_type)
    {
        if (btn_type=="Spin")
        {
            if (googleAnalytics != null)
            {
                googleAnalytics.LogScreen("Daily Spin");
            }
            click();
			GC.OpenMenu("DailySpin");
        } if (btn_type=="Moregames")
        {
            if (googleAnalytics != null)
            {
                googleAnalytics.LogScreen("More Games");
            }
            click();
            GC.OpenMenu("MoreGames");
        }
        else if (btn_type == "store")
        {
            if (googleAnalytics != null)
            {
                googleAnalytics.LogScreen("WeaponStore Screen");
            }
            click();
            GC.OpenMenu("WeaponStore");
        }
        else if (btn_type == "play_to_levels")
        {
            if (googleAnalytics != null)
            {
                googleAnalytics.LogScreen("Season Selection Screen");
            }
            click();
            GC.OpenMenu("SeasonSelection");
        }
        else if (btn_type == "game_tasks")
        {
            // Opens the Tasks menu and then selects the daily task page inside it.
            click();
            GC.OpenMenu("Tasks");
            GC.OpenTask("DailyTasks");
        }
        else if (btn_type == "btn_MK")
        {
            click();
            Obj_MK.SetActive(true);
            Obj_M.SetActive(false);
        }
        else if (btn_type == "btn_M")
        {
            click();
            Obj_MK.SetActive(false);
            Obj_M.SetActive(true);
        }        
        else if (btn_type == "achievements")
        {
            googleAnalytics.LogScreen("Game Achevements Screen");
            click();
            GC.OpenTask("GameAch");
        }
        else if (btn_type == "leaderboard")
        {
            click();
            // Loads the scene at build index 3, replacing the current scene.
            Application.LoadLevel(3);
        }
        else if (btn_type == "daily_tasks")
        {
            googleAnalytics.LogScreen("Daily Task Screen");
            click();
            GC.OpenTask("DailyTasks");
        }
        else if (btn_type == "back_to_main")
        {
            googleAnalytics.LogScreen("Home Screen");
            click();
            
            GC.OpenMenu("MainMenu");
        }
        else if (btn_type == "GunStore")
        {
            googleAnalytics.LogScreen("Gun Store Screen");
            click();
            GC.OpenMenu("GunStore");
        }
        else if (btn_type == "settings")
        {
            GC.OpenMenu("Settings");
            click();
            // The interstitial is requested after the settings menu has been opened.
            AllAds.Instance.ShowInterstitialAd();
            
        }
        else if (btn_type == "cash")
        {
            
            // The "cash", "gold", "xp" and "energy" keys grant fixed amounts through the
            // GameController, with no click sound: 50 cash, 100 gold, 10 XP and 1 energy.
            GC.UpdateCash(50);
        }
        else if (btn_type == "gold")
        {
           
            GC.UpdateGold(100);
        }
        else if (btn_type == "xp")
        {
            
            GC.UpdateXP(10);
        }
        else if (btn_type == "energy")
        {

            GC.UpdateEnergy(1);
        }
        else if (btn_type == "back")
        {
            Debug.Log("Back Clicked");
            click();
            GC.Back();
        }
        else if (btn_type == "SpinBack")
        {
            click();
            GC.Back();
            AllAds.Instance.ShowInterstitialAd();
        }
        else if (btn_type == "MoreBack")
        {
            click();
            GC.Back();
            AllAds.Instance.ShowUnityAds();
        }
        else if (btn_type == "MK_1")
        {
            // Each medkit pack checks the cash balance, then adds the items and deducts the price.
            // For example, MK_1 with 1000 cash passes 1000 >= 900, so Medkit rises by 1 and cash
            // becomes 100. A balance below the price changes nothing and shows the failure popup.
            // MK_2 gives 3 for 2100 and MK_3 gives 5 for 3500.
            click();
            if (PlayerPrefs.GetInt("total_cash") >= 900)
            {
                PlayerPrefs.SetInt("Medkit", PlayerPrefs.GetInt("Medkit") + 1);
                PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") - 900);
                Show_P_Popup();
            }
            else
                Show_PF_Popup();
        }
        else if (btn_type == "MK_2")
        {
            click();
            if (PlayerPrefs.GetInt("total_cash") >= 2100)
            {
                PlayerPrefs.SetInt("Medkit", PlayerPrefs.GetInt("Medkit") + 3);
                PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") - 2100);
                Show_P_Popup();
            }
            else
                Show_PF_Popup();
        }
        else if (btn_type == "MK_3")
        {
            click();
            if (PlayerPrefs.GetInt("total_cash") >= 3500)
            {
                PlayerPrefs.SetInt("Medkit", PlayerPrefs.GetInt("Medkit") + 5);
                PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") - 3500);
                Show_P_Popup();
            }
            else
                Show_PF_Popup();
        }
        else if (btn_type == "M_1")
        {
            // The missile packs follow the same pattern but are paid in gold: 1 missile for 2, 3
            // for 5, 5 for 8.
            click();
            if (PlayerPrefs.GetInt("total_gold") >= 2)
            {
                PlayerPrefs.SetInt("Missiles", PlayerPrefs.GetInt("Missiles") + 1);
                PlayerPrefs.SetInt("total_gold", PlayerPrefs.GetInt("total_gold") - 2);
                Show_P_Popup();
            }
            else
                Show_PF_Popup();
        }
        else if (btn_type == "M_2")
        {
            click();
            if (PlayerPrefs.GetInt("total_gold") >= 5)
            {
                PlayerPrefs.SetInt("Missiles", PlayerPrefs.GetInt("Missiles") + 3);
                PlayerPrefs.SetInt("total_gold", PlayerPrefs.GetInt("total_gold") - 5);
                Show_P_Popup();
            }
            else
                Show_PF_Popup();
        }
        else if (btn_type == "M_3")
        {
            click();
            if (PlayerPrefs.GetInt("total_gold") >= 8)
            {
                PlayerPrefs.SetInt("Missiles", PlayerPrefs.GetInt("Missiles") + 5);
                PlayerPrefs.SetInt("total_gold", PlayerPrefs.GetInt("total_gold") - 8);
                Show_P_Popup();
            }
            else
                Show_PF_Popup();
        }
        else if (btn_type=="PopUpBeforeVideo")
        {
            click();
            // Builds the video offer popup from the controller's prefab; the last setPopUp
            // argument, "FreeSpinVideo", is the action key given to the popup. Parenting with
            // worldPositionStays false keeps the prefab's local layout under the controller's
            // object.
            GameObject popupObj=GameObject.Instantiate(GC.popup);
            popupObj.name="WatchVideo";
            popupObj.GetComponent<PopUp>().setPopUp("Watch Video!", "Watch Video and get reward of 100 Cash", "Watch Now", "FreeSpinVideo");
			popupObj.gameObject.transform.SetParent(GC.gameObject.transform, false);
        }
        else if (btn_type == "rateus")
        {
            click();
            // This key and the three "Link" keys below each open one fixed web address through
            // Application.OpenURL.
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game1");
        }
        else if (btn_type == "Link1")
        {
            click();
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game2");
        }
        else if (btn_type == "Link2")
        {
            click();
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game3");
        }
        else if (btn_type == "Link3")
        {
            click();
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game4");
        }
    }
    /// <summary>
    /// Shows the success popup and rewrites the controller's gold and cash labels from PlayerPrefs.
    /// The purchase branches change the stored totals directly rather than through the
    /// GameController update methods, so the labels need this refresh.
    /// </summary>
    public void Show_P_Popup()
    {
        GameObject popupObj = GameObject.Instantiate(GC.popup);
        popupObj.name = "Purchased";
        popupObj.GetComponent<PopUp>().setPopUp("Purchased", "Item has been Purchased", "Back", "Close_PopPup");
		popupObj.transform.SetParent(GC.gameObject.transform, false);
        GC.goldTxt.text = PlayerPrefs.GetInt("total_gold").ToString();
        GC.cashTxt.text = PlayerPrefs.GetInt("total_cash").ToString();

    }
    /// <summary>
    /// Shows the failure popup, whose action key is "Close_PopPup_Open_Store"; no balance changes.
    /// </summary>
    public void Show_PF_Popup()
    {
        GameObject popupObj = GameObject.Instantiate(GC.popup);
        popupObj.name = "Purchased_Failed";
        popupObj.GetComponent<PopUp>().setPopUp("Warning", "Not Enough Gold/Cash to Purchase Item", "More Gold/Cash", "Close_PopPup_Open_Store");
		popupObj.transform.SetParent(GC.gameObject.transform, false);
    }
}
