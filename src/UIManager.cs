/*
 * Drives the level-selection screen. It keeps the chosen season, series and level in PlayerPrefs,
 * looks that level up in the data parsed by GameDataReader, and fills the screen's texts, images
 * and cached counts. Keys are built by joining season and series: Spring plus Sniper gives
 * SpringSniper_LevelComp, one past the highest unlocked level, and SpringSniper_Level, the level
 * last shown. Start seeds those keys and draws the screen. nextLevel, prevLevel, SelectSeason and
 * Draw change the selection and redraw. PlayGame and EquipAction act on whatever DrawUI last
 * cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {
    /// <summary>
    /// Replaced in Start by the instance found in the scene; DrawUI reads its AllSeason.
    /// </summary>
    public GameDataReader GameData;
    [Space(10)]
    [Header("\t LEVEL SELECTION")]
    public Text SEASON;
    public Text SERIES;
    public Text LEVEL;   
    public Text OBJECTIVE;   
    public Text WEATHER;   
    public Text LEVEL_TIME;   
    public Text GOLD;    
    public Text CASH;    
    public Text XP;    
    public Text GUN;
	public Text DEER;    
	public Text BEAR;    
	public Text RABIT;    
	public Text RHINO;

    public Text LEVEL_STATUS;
    public Image STATUS_BAR;

   [Space(20)]
    public Image SEASON_IMG;
    public Image SERIES_IMG;
    public Image OBJECTIVE_IMG;
    public Image LEVEL_STATUS_IMG;
    public Image GUN_IMG;


    public Image WEATHER_IMG;
    public Image CASH_IMG;
    public Image GOLD_IMG;
    public Image XP_IMG;
    public Image TIME_IMG;

	public Image DEER_IMG;
	public Image BEAR_IMG;
	public Image RHINO_IMG;
	public Image RABIT_IMG;

    [Space(20)]
    public Sprite Sunny;
    public Sprite Cloudy;
    public Sprite[] GunSprites;
    public Sprite Locked;
    public Sprite Unlocked;

    public Sprite equip;
    public Sprite equiped;
	public int TotalAnimals;
	/// <summary>
	/// Set by DrawUI from the level on screen and copied into PlayerPrefs by PlayGame.
	/// </summary>
	public int EnemyStaticCount;
	public int BearCount;
	public int RabitCount;
	public int RhinoCount;
	public float GameTime;
	/// <summary>
	/// CurrentSeries and recommendedGun are what EquipAction hands to the gun store.
	/// </summary>
	public string CurrentSeries;
	public string recommendedGun;
	public string CurrentSeason;

	[Space(20)]
    public GameObject EquipButton;
	public AudioClip click;

    public GameController GC;
	public GunStore GS;
	public GameObject LoadingObj;
	private UIEffects Effects;
	public Image LevelImage;
	public Sprite[] LevelSpritesBG;
	/// <summary>
	/// The level number on screen, counted from 1. nextLevel and prevLevel keep it between 1 and
	/// the pair's LevelComp minus 1.
	/// </summary>
	int level = 1;
    // Use this for initialization
    void Start () {
		GC = FindObjectOfType<GameController> ();
		GS = FindObjectOfType<GunStore> ();
		Effects = FindObjectOfType<UIEffects> ();
		// Each of the six season and series pairs starts with a LevelComp of 2. Because DrawUI
		// unlocks only levels below this value, only level 1 is open at first.
		if(!PlayerPrefs.HasKey("SpringSniper_LevelComp"))
		{
			PlayerPrefs.SetInt("SpringSniper_LevelComp",2);
		}
		if(!PlayerPrefs.HasKey("SpringRifle_LevelComp"))
		{
			PlayerPrefs.SetInt("SpringRifle_LevelComp",2);
		}
		if(!PlayerPrefs.HasKey("SnowRifle_LevelComp"))
		{
			PlayerPrefs.SetInt("SnowRifle_LevelComp",2);
		}
		if(!PlayerPrefs.HasKey("SnowSniper_LevelComp"))
		{
			PlayerPrefs.SetInt("SnowSniper_LevelComp",2);
		}
		if(!PlayerPrefs.HasKey("AutumnRifle_LevelComp"))
		{
			PlayerPrefs.SetInt("AutumnRifle_LevelComp",2);
		}
		if(!PlayerPrefs.HasKey("AutumnSniper_LevelComp"))
		{
			PlayerPrefs.SetInt("AutumnSniper_LevelComp",2);
		}

		// The last-viewed level starts at 1 for each pair, though Start overwrites the current
		// pair's value below.
		if(!PlayerPrefs.HasKey("SpringSniper_Level"))
		{
			PlayerPrefs.SetInt("SpringSniper_Level",1);
		}
		if(!PlayerPrefs.HasKey("SnowSniper_Level"))
		{
			PlayerPrefs.SetInt("SnowSniper_Level",1);
		}
		if(!PlayerPrefs.HasKey("AutumnSniper_Level"))
		{
			PlayerPrefs.SetInt("AutumnSniper_Level",1);
		}

		if(!PlayerPrefs.HasKey("SpringRifle_Level"))
		{
			PlayerPrefs.SetInt("SpringRifle_Level",1);
		}
		if(!PlayerPrefs.HasKey("SnowRifle_Level"))
		{
			PlayerPrefs.SetInt("SnowRifle_Level",1);
		}
		if(!PlayerPrefs.HasKey("AutumnRifle_Level"))
		{
			PlayerPrefs.SetInt("AutumnRifle_Level",1);
		}
		// The defaults are Spring and Sniper, which is the pair Start then draws.
		if(!PlayerPrefs.HasKey("GPSeason"))
		{
			PlayerPrefs.SetString("GPSeason","Spring");
		}
		if(!PlayerPrefs.HasKey("GPSeries"))
		{
			PlayerPrefs.SetString("GPSeries","Sniper");
		}
		// Start always opens on the highest unlocked level. For example, a stored LevelComp of 5
		// gives level 4, which is then saved as the last-viewed level.
		level = PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") -1;
		PlayerPrefs.SetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level", level);
		// The data must be parsed before DrawUI runs. GameDataReader parses it in Awake, which
		// runs before this Start for objects in the loaded scene.
		GameData = FindObjectOfType<GameDataReader>();
		DrawUI(PlayerPrefs.GetString("GPSeason"),PlayerPrefs.GetString("GPSeries"),level);
		Debug.Log ("Season ====" + PlayerPrefs.GetString ("GPSeason"));
    }

    public void nextLevel()
    {
        // Wraps within the unlocked range. With a LevelComp of 4, levels run 1, 2, 3; moving on
        // from 3 reaches 4, which equals LevelComp and resets to 1.
        level++;
		if (level == PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp")) {
			level = 1;
			Debug.Log ("Next Calling");
		}

		PlayerPrefs.SetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level", level);
		print (PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level"));
        DrawUI(PlayerPrefs.GetString("GPSeason"),PlayerPrefs.GetString("GPSeries"),level);
    }
    public void prevLevel()
    {
        level--;
        // Wraps the other way: with a LevelComp of 4, stepping back from 1 gives 0, which jumps to
        // level 3.
        if (level < 1)
        {
			level = PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") -1;
        }
		// Saved per pair, so Draw can return to this level when the series is picked again.
		PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level", level);
		print(PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level"));	
		DrawUI(PlayerPrefs.GetString("GPSeason"),PlayerPrefs.GetString("GPSeries"),level);
    }
    /// <summary>
    /// The season screen's buttons: Snow and Autumn, until their key holds "unlocked", offer their
    /// unlock instead.
    /// </summary>
    public void SelectSeason(string season)
    {
		// Any season other than Spring needs its lowercased name, such as snow, to hold the string
		// unlocked. Otherwise a popup tagged purchaseSeason plus the season name appears, and the
		// stored season stays unchanged.
		if (!season.Equals ("Spring") && !PlayerPrefs.GetString (season.ToLower ()).Equals ("unlocked")) {
			GameObject P = Instantiate (GC.popup);
			P.GetComponent<PopUp> ().setPopUp (season + " Locked", "Unlock " + season + " for 200 Gold?", "UNLOCK", "purchaseSeason" + season);
			P.gameObject.transform.SetParent (GC.gameObject.transform, false);
			return;
		}
		PlayerPrefs.SetString ("GPSeason", season);
		GC.OpenMenu ("LevelSelection");
		// Redraws with the saved series, or with Sniper if no series has been stored yet.
		Draw (PlayerPrefs.GetString ("GPSeries", "Sniper"));
    }
    public void Draw(string series)
    {
		PlayerPrefs.SetString ("GPSeries", series);
		// Restores the level last shown for this pair. A pair that was never stored reads 0, which
		// matches no levelNo, so DrawUI then leaves the screen as it was.
		level = PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level");
		DrawUI(PlayerPrefs.GetString("GPSeason"), series, level);
    }
	public void PlayGame()
	{
		if(PlayerPrefs.GetString("Sounds").Equals("True")){
			GetComponent<AudioSource> ().PlayOneShot (click);
		}
		// The lock check reads the status text that DrawUI wrote, so that label must read exactly
		// Locked for locked levels.
		if (LEVEL_STATUS.text.Equals ("Locked")) {
			return;
		} 
		// Zero or negative energy blocks the start and shows a popup tagged energyLowForPlay
		// instead.
		if(PlayerPrefs.GetInt("curr_energy") <= 0){
			GC = FindObjectOfType<GameController>();
			GameObject P = Instantiate (GC.popup);
			P.GetComponent<PopUp> ().setPopUp ("Low Energy", "Do you want to Fill energy? or wait for 15 minutes!", "PURCHASE", "energyLowForPlay");
			P.gameObject.transform.SetParent (GC.gameObject.transform, false);
		} else {
			GC.UpdateEnergy (1);
			// Stores the level's animal counts and time, as cached by the last DrawUI, in
			// PlayerPrefs, which keep them across the scene load below.
			PlayerPrefs.SetInt ("GPDeers", EnemyStaticCount);
			PlayerPrefs.SetInt ("GPBears", BearCount);
			PlayerPrefs.SetInt ("GPRabits", RabitCount);
			PlayerPrefs.SetInt ("GPRhinos", RhinoCount);
			PlayerPrefs.SetFloat ("GPTime", GameTime);
			Effects.Show ("energy");
			GameObject loadingObj = Instantiate (LoadingObj);
				loadingObj.GetComponent<Loading> ().levelName ("GamePlay");
			loadingObj.gameObject.transform.SetParent (GC.gameObject.transform, false);
            // Adds the seconds spent since this scene loaded to a running total that is stored in
            // PlayerPrefs.
            PlayerPrefs.SetFloat("Timer", PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
            
            AllAds.Instance.hideBanner();
        }
	}
	public void EquipAction()
	{
		GC.OpenMenu ("GunStore");
		// Uses the series and gun cached by the last DrawUI, so the store opens for the level
		// currently shown.
		GS.getDataForGun (CurrentSeries, recommendedGun);
	}

    public void DrawUI(string seasonName,string seriesName, int levelNumber)
    {
        // Walks seasons, then series, then levels, matching by name and then by levelNo. Nothing
        // stops at the first match, so duplicate names or numbers leave the last match on screen.
        // When nothing matches, nothing changes.
        for(int i = 0; i < GameData.AllSeason.Count; i++)
        {
            if (GameData.AllSeason[i].Name.Equals(seasonName))
            {
                for(int j = 0; j < GameData.AllSeason[i].listOfSeries.Count; j++)
                {
                    if (GameData.AllSeason[i].listOfSeries[j].Name.Equals(seriesName))
                    {
                        for(int k=0;k< GameData.AllSeason[i].listOfSeries[j].listOfLevels.Count; k++)
                        {
                            if (GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].levelNo == levelNumber)
                            {
                                // Shows the level number over the count of levels in the series,
                                // for example 3/10.
                                LEVEL.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].levelNo.ToString()+"/"+GameData.AllSeason[i].listOfSeries[j].listOfLevels.Count.ToString();
                                OBJECTIVE.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Objective;
								if (GameData.AllSeason [i].listOfSeries [j].listOfLevels [k].Weather == "Sunny") {
									WEATHER_IMG.sprite = Sunny;
								} else {
									WEATHER_IMG.sprite = Cloudy;
								}
								// Splits seconds into minutes and seconds: a LevelTime of 125.5
								// gives 2 and 5, which is shown as 2:05.
								int LTmin = Mathf.FloorToInt(GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].LevelTime/60);
								int	LTSec = Mathf.FloorToInt(GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].LevelTime - LTmin * 60);
								LEVEL_TIME.text = string.Format ("{0:0}:{1:00}",LTmin,LTSec);
								GameTime = GameData.AllSeason [i].listOfSeries [j].listOfLevels [k].LevelTime;
                                GOLD.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].GoldReward.ToString();
                                CASH.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].CashReward.ToString();
                                XP.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Xp.ToString();
                                // Rewards are stored each time a level is drawn, so these keys
                                // describe the level last shown, not necessarily the one last
                                // played.
                                PlayerPrefs.SetInt("CashReward", GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].CashReward);
                                PlayerPrefs.SetInt("GoldReward", GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].GoldReward);
                                PlayerPrefs.SetInt("XpReward", GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Xp);

                                GUN.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Gun;
								recommendedGun = GameData.AllSeason [i].listOfSeries [j].listOfLevels [k].Gun;

								SEASON.text = seasonName;
                                SERIES.text = seriesName;
								CurrentSeason = seasonName;
								CurrentSeries = seriesName;

								EnemyStaticCount = GameData.AllSeason [i].listOfSeries [j].listOfLevels [k].EnemyStatic;
								BearCount = GameData.AllSeason [i].listOfSeries [j].listOfLevels [k].Bears;
								RhinoCount = GameData.AllSeason [i].listOfSeries [j].listOfLevels [k].Rhinos;
								RabitCount = GameData.AllSeason [i].listOfSeries [j].listOfLevels [k].Rabits;
                                // A level is unlocked when its number is below the pair's
                                // LevelComp. With a LevelComp of 4, levels 1 to 3 are open and
                                // level 4 onward shows Locked.
                                if (levelNumber < PlayerPrefs.GetInt(seasonName + seriesName + "_LevelComp"))
                                {
                                    LEVEL_STATUS.text = " ";
                                    // The bar fills with progress through the series: level 3 of
                                    // 10 gives 0.3.
                                    STATUS_BAR.fillAmount = (float)GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].levelNo / GameData.AllSeason[i].listOfSeries[j].listOfLevels.Count;
                                }   
                                else
                                {
                                    LEVEL_STATUS.text = "Locked";
                                    
                                    LEVEL_STATUS.color = Color.red;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    
}
