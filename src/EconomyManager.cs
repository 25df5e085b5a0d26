/*
 * Holds per-level economy tables set in the inspector and turns them into rewards, XP and level
 * progress stored in PlayerPrefs. Awake keeps one persistent instance across scene loads and
 * restores the current level, and other scripts reach it through Instance or a direct reference.
 * Every per-level lookup takes a 1-based level and reads economymanager[Level - 1]. GameWon runs
 * OnGameOver, which posts XP, computes the cash payout and fills the result popup.
 */
using UnityEngine;
using UnityEngine.UI;
public class EconomyManager : MonoBehaviour {
	[System.Serializable]
	public class Enemy{
		public string EnemyName;
		public int EnemyTag;
		public int killReward;
		public int CountPerLevel;
		public int XP;
	}
	[System.Serializable]
	public class LevelDesign{
		public int Gold;
		public int Cash;
		public int Score;
		public int LevelXP;
		public int KillXP;
		public int ReplayCoins;
		public int ReplayMax;
		public int NoOfWaves;
		public int WavesCount;
		public int MovingEnemies;
		public int StaticEnemies;
		public int TotalEnemies;

	}
	[System.Serializable]
	public class Economy{
		public int Level;
		public Enemy[] enemy;
		public LevelDesign Leveldesign;
	}



	[System.Serializable]
	public class PopUp{
		public GameObject PopUpObject;
		public Text Coin;
		public Text Cash;
		public Text XP;
		public Text Level;
		public Text LevelBar;
		public Text XPBar;
		public Text LevelNumber;
		public Button Home;
		public Button Replay;
	}
	public Economy[] economymanager;
	public PopUp popup;
	public int[] LevelXPThreshold;
	public Text Cash;
	public Text Gold;
	/// <summary>
	/// Static, so it outlives scene reloads and records that a persistent copy already exists.
	/// </summary>
	private static bool ObjCreated = false;
	void Awake(){
		if (ObjCreated == false) {
			DontDestroyOnLoad(transform.gameObject);
			ObjCreated = true;
		}else{
			// Destroy takes effect at the end of the frame, so the PlayerPrefs setup below still
			// runs on the duplicate.
			Destroy (this.gameObject);
		}
		if(!PlayerPrefs.HasKey("CurrentLevel")){
			SetCurrentLevel(1);
		}
		if(!PlayerPrefs.HasKey("XPLevel")){
			PlayerPrefs.SetInt ("XPLevel",1);
		}

		Debug.Log ("Current Level = "+PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason")+PlayerPrefs.GetString("GPSeries")+"_Level",1));
		// The saved level comes from a key built from the GPSeason and GPSeries strings plus
		// _Level, with a default of 1, and it replaces the CurrentLevel written just above.
		SetCurrentLevel(PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason")+PlayerPrefs.GetString("GPSeries")+"_Level",1));
	}
	protected static EconomyManager _instance;
	public static EconomyManager Instance{ 
		get { 
			if (_instance == null) {
				
				_instance = FindObjectOfType (typeof(EconomyManager)) as EconomyManager;
			}
			return _instance; 
		}
	}
	
	void Start () {
	}

	void Update(){
		UpdateCashnCoins();
	}

	//Level Count
	//MovingEnemies
	//StaticEnemies
	//TotalEnemies
	public int TotalEnemiesforthisLevel(int Level){
		
		// Level is 1-based; 0, or a value past the table length, throws IndexOutOfRangeException.
		return economymanager[Level-1].Leveldesign.TotalEnemies;
	}
	public int TotalMovingEnemiesforthisLevel(int Level){
		
		return economymanager[Level-1].Leveldesign.MovingEnemies;
	}

	public int TotalStaticEnemiesforthisLevel(int Level){
		
		return economymanager[Level-1].Leveldesign.StaticEnemies;
	}

	public int TotalXpforLevel(int Level){
		// Adds the LevelXP and KillXP fields of the design row; the KillXP method below plays no
		// part in this sum.
		return economymanager[Level-1].Leveldesign.LevelXP+economymanager[Level-1].Leveldesign.KillXP;
	}
	
	public int GoldforThisLevel(int Level){
		return economymanager[Level-1].Leveldesign.Gold;
	}
	public int ScoreforThisLevel(int Level){
		return economymanager[Level-1].Leveldesign.Score;
	}
	public int CashforThisLevel(int Level){
		// The first payout for a level is full and records a Replay_ key; later payouts are a
		// quarter by integer division, so Cash 250 pays 250 and then 62.
		int cash = 0;
		if(!PlayerPrefs.HasKey("Replay_"+Level)){
			cash = economymanager[Level-1].Leveldesign.Cash;
			PlayerPrefs.SetString("Replay_"+Level,"true");
		}else{
			cash = (economymanager[Level-1].Leveldesign.Cash/4);
		}
		return cash;
	}

	public int GetCurrentXPLevel(){
		return PlayerPrefs.GetInt ("XPLevel");
	}

	public void IncrementLevel (){
		PlayerPrefs.SetInt ("CurrentLevel", GetCurrentLevel()+1);
	}
	public void GameWon(){
		OnGameOver (GetCurrentLevel ());
	}
	public void GameLost(){
	}
	public void SetCurrentLevel(int Level){
		PlayerPrefs.SetInt ("CurrentLevel",Level);
	}
	public int GetCurrentLevel(){
		return PlayerPrefs.GetInt ("CurrentLevel");
	}

	public int KillXP(int CurrentLevel){
		int XP=0;
		for(int i=0;i<economymanager[CurrentLevel-1].enemy.Length;i++){
			// Sums XP times CountPerLevel over the level's enemy kinds, e.g. 5 XP x 4 plus 10 XP x
			// 2 gives 40.
			XP+=(economymanager [CurrentLevel-1].enemy [i].XP )
				*	(economymanager [CurrentLevel-1].enemy [i].CountPerLevel);
		}
		return XP;
	}

	//Get XP
	//Check Level CheckpointValue
	//Allot new XP point and level
	public void PostXP(int XP){
		PlayerPrefs.SetInt ("XP", PlayerPrefs.GetInt ("XP")+XP);

		// The threshold is indexed by the XP level itself, which starts at 1, so entry 0 is not
		// read here. At most one level-up happens per call: XP 80 plus a gain of 50 against a
		// threshold of 100 leaves XP at 30 and raises XPLevel by one.
		if(PlayerPrefs.GetInt ("XP")>=LevelXPThreshold [GetCurrentXPLevel()]){
			PlayerPrefs.SetInt ("XP", PlayerPrefs.GetInt ("XP")-LevelXPThreshold [GetCurrentXPLevel()]);
			PlayerPrefs.SetInt ("XPLevel", PlayerPrefs.GetInt ("XPLevel")+1);
		}
	}
	public void OnGameOver(int Level){
		popup.PopUpObject.SetActive (true);
		// XP is posted for GetCurrentLevel, while the rewards below use the Level argument.
		PostXP (TotalXpforLevel (GetCurrentLevel()));
		popup.Coin.text = GoldforThisLevel (Level).ToString ();
		// This call marks the level as replayed, so any later payout for it is a quarter.
		popup.Cash.text = CashforThisLevel (Level).ToString ();
		popup.XP.text = TotalXpforLevel (Level).ToString ();
		popup.Level.text = GetCurrentXPLevel().ToString();
		popup.LevelNumber.text = GetCurrentLevel().ToString();
		popup.LevelBar.text = "Level  "+GetCurrentXPLevel();
		popup.XPBar.text = "XP     "+TotalXpforLevel(GetCurrentLevel());

		// Listeners are added on every call; both buttons only hide the popup.
		popup.Home.GetComponent<Button> ().onClick.AddListener (() => {
			HidePopUp();
		});
		popup.Replay.GetComponent<Button> ().onClick.AddListener (() => {
			HidePopUp();
		});
	}
	public void UpdateCashnCoins(){
	}
	public void AddCash(int Amount){
		PlayerPrefs.SetInt ("TotalCoins",PlayerPrefs.GetInt("TotalCoins")+Amount);
	}
	public void AddGold(int Amount){
		PlayerPrefs.SetInt ("TotalGold",PlayerPrefs.GetInt("TotalGold")+Amount);
	}
	public void HidePopUp(){
		popup.PopUpObject.SetActive (false);
	}
	public void OnButtonKill(int Level){
		Debug.Log ("Kill Reward = "+CashforThisLevel (Level));
		
	}
}
