/*
 * Runs the menu scene's player economy and navigation: it keeps level, XP, energy, gold, cash and
 * score in PlayerPrefs and mirrors each into header text and fill bars through setHeaderUI, which
 * adds a delta and redraws. Start seeds missing prefs, reads the XP requirement for the current
 * level from an XML resource, then redraws every header with zero deltas. Cash and gold gains go
 * through UpdateCash and UpdateGold, which Update animates as a rising counter before committing
 * the summed increment. OpenMenu, OpenTask and Back switch panels by toggling CanvasGroup
 * visibility by object name.
 */
using System.Xml;
using UnityEngine.UI;
using UnityEngine;
using System;
using UnityEngine.EventSystems;

public class GameController : MonoBehaviour {
	/// <summary>
	/// Set by the first GameController to run Start; any later instance leaves it pointing at the
	/// first.
	/// </summary>
	public static GameController Instance;
	public Text callback;
	public GameObject popup;
	public GameObject Claim;

	[Space(10)]
	[Header("\tUI Level & XP ")]
	public Text lvlTxt;
	public int currentLvl;
	public Text xpText;
	public int currentXp;
	/// <summary>
	/// Copied from xpNeeded whenever XP is redrawn and used as the divisor for the XP bar fill.
	/// </summary>
	public int nextTargetXp = 0;
	public Image xpBar;

	[Header("\tUI Energy ")]
	[Space(10)]
	public int currentEnergy;
	public int TotalEnergy;
	public Image energyBar;

	[Space(10)]
	[Header("\tUI Assets ")]
	public Text goldTxt;
	public Text cashTxt;
	public Text scoreTxt;
	public Text backBtnTxt;

	[Header("\tUI Menues ")]
	[Space(10)]
	public GameObject GameUp;
	public GameObject GameOver;
	public GameObject[] Tasks;
	public GameObject[] Menues;
	public GameObject LiveDeerObj;

	/// <summary>
	/// Filled by readingXmlData from the level entry matching curr_lvl; if no entry matches, the
	/// previous value stays.
	/// </summary>
	public int xpNeeded;
	public int levelNo;

	/// <summary>
	/// Accumulate frame time between counter ticks in Update; each resets to zero when its currency
	/// ticks.
	/// </summary>
	float timerCash = 0f, timerGold = 0f;

	public ParticleSystem CashEffect, GoldEffect;

	#region XML DATA INITIALIZING
	/// <summary>
	/// Expects level entries named like xp_3 for level 3, each holding xp_need and player_level
	/// children; int.Parse throws if either text is not an integer.
	/// </summary>
	void readingXmlData (string file)
	{
		XmlDocument xmlData = new XmlDocument ();
		xmlData.LoadXml (file);

		// The last top-level node, then its last child, whose children are the level entries
		// scanned below.
		XmlNode rootNode = xmlData.LastChild.LastChild;
		int cnt = rootNode.ChildNodes.Count;
		for (int i = 0; i < cnt; i++) {
			XmlNode level = rootNode.ChildNodes.Item (i);
			if (level.Name.Equals ("xp_" + PlayerPrefs.GetInt ("curr_lvl").ToString())) {
				for (int j = 0; j < level.ChildNodes.Count; j++) {
					XmlNode node = level.ChildNodes.Item (j);
					if (node.Name == "xp_need") {
						xpNeeded = int.Parse (node.InnerText);	
					} else if (node.Name == "player_level") {
						levelNo = int.Parse (node.InnerText);	
					}				
				}
			}
		}
	}
	#endregion

	/// <summary>
	/// Example: a dataPath of /a/b/Data loses its last five characters to give /a/b, then its last
	/// segment to give /a, and returns /a/Documents.
	/// </summary>
	string GetiPhoneDocumentsPath ()
	{
		string path = Application.dataPath.Substring (0, Application.dataPath.Length - 5);
		path = path.Substring (0, path.LastIndexOf ('/'));
		return path + "/Documents";
	}

	void Start ()
	{
		if (Instance == null)
			Instance = this;

		//Constructor will be called only if we create any instance to it... So we are creating the instance here
		new GameConstants ();

		// Must run before the XML read, because readingXmlData looks up the entry for the stored
		// curr_lvl.
		setDefaultGamePrefs ();

		TextAsset txtAsset = Resources.Load ("CustomData/PlayerLevels") as TextAsset;
		readingXmlData (txtAsset.text);

		// Only a panel named exactly like the argument stays visible, so an empty name hides the
		// task panels.
		OpenTask (string.Empty);
		OpenMenu ("MainMenu");
		// Zero deltas redraw each header from stored prefs without changing them; the XP redraw
		// divides by xpNeeded, so it has to follow the XML read.
		setHeaderUI ("cash", 0);
		setHeaderUI ("gold", 0);
		setHeaderUI ("xp", 0);
		setHeaderUI ("energy", 0);
		setHeaderUI ("lvl", 0);
		setHeaderUI ("score", 0);

		// GameStatus is read but not cleared here, so the result panel is built on each Start
		// while it holds GameUp or GameOver.
		if (PlayerPrefs.GetString ("GameStatus").Equals ("GameUp")) {
			OpenMenu ("LevelSelection");
			GameObject gameObject_GameUp = Instantiate (GameUp);
			gameObject_GameUp.name = "GameUp Menu";
			gameObject_GameUp.transform.SetParent (this.gameObject.transform, false);
        } else if (PlayerPrefs.GetString ("GameStatus").Equals ("GameOver")) {
			OpenMenu ("LevelSelection");
			GameObject gameObject_GameOver = Instantiate (GameOver);
			gameObject_GameOver.name = "GameUp Menu";
			gameObject_GameOver.transform.SetParent (this.gameObject.transform, false);
        }
		QualitySettings.vSyncCount = 0;
		AllAds.Instance.showBanner ();
	}

	/// <summary>
	/// Stopping both effects on enable means they only run after UpdateCash or UpdateGold calls
	/// Play.
	/// </summary>
	void OnEnable ()
	{
		CashEffect.Stop ();
		GoldEffect.Stop ();
	}

	void Update ()
	{
		// The FindObjectOfType check keeps a second exit popup from stacking while one is already
		// open.
		if (Input.GetKeyUp (KeyCode.Escape) && !FindObjectOfType<PopUp> ()) {
			GameObject PopupInstance = Instantiate (popup);
			PopupInstance.name = "Exit";
            PopupInstance.GetComponent<PopUp>().setPopUp ("Exit", "Do you want to exit?", "Yes", "quit");
            PopupInstance.GetComponent<RectTransform> ().SetParent (transform, false);
			FindObjectOfType<AllAds> ().RandomAdsShow ();
        }
        // isCounter turns on with the first UpdateCash or UpdateGold call; each currency then
        // animates only while its own flag is set.
        if (isCounter) {
			
			timerCash += Time.deltaTime;
			timerGold += Time.deltaTime;

			if (isCashUpdated) {
				// Cash climbs 10 per tick. Example: total 500, UpdateCash(35) shows 510, 520, 530,
				// 540 and stops once 540 reaches the 535 target.
				if (timerCash >= .0001f) {
					timerCash = 0f;
					cashCurrent += 10;
					cashTxt.color = Color.cyan;
					cashTxt.text = cashCurrent.ToString ();
				}
				if (cashCurrent >= cashTarget) {
					isCashUpdated = false;
					// The shown count can overshoot the target; this commit writes the pending
					// cashValue into total_cash and redraws the exact total, 535 in the example.
					setHeaderUI ("cash", cashValue);
					cashTxt.color = Color.white;
					cashTarget = 0;
					cashValue = 0;
					CashEffect.Stop ();
				}
			}

			if (isGoldUpdated) {
				// Gold climbs one per 0.1 s, so a gain of 5 gold takes about half a second to
				// count up.
				if (timerGold >= .1f) {
					timerGold = 0f;
					goldCurrent += 1;
					goldTxt.color = Color.cyan;
					goldTxt.text = goldCurrent.ToString ();
				}
				if (goldCurrent >= goldTarget) {
					isGoldUpdated = false;
					setHeaderUI ("gold", goldValue);
					goldTxt.color = Color.white;
					goldTarget = 0;
					goldValue = 0;
					GoldEffect.Stop ();
				}
			}
		
		}
	}


	#region SETTING UI
	void setDefaultGamePrefs ()
	{
		// Each key is written only when absent, so saved progress survives later launches.
		if (!PlayerPrefs.HasKey ("hunt")) {
			PlayerPrefs.SetInt ("hunt", 0);
		}
		if (!PlayerPrefs.HasKey ("total_gold")) {
			PlayerPrefs.SetInt ("total_gold", 1);
		}
		if (!PlayerPrefs.HasKey ("total_cash")) {
			PlayerPrefs.SetInt ("total_cash", 500);
		}
		if (!PlayerPrefs.HasKey ("total_energy")) {
			PlayerPrefs.SetInt ("total_energy", 10);
		}
		if (!PlayerPrefs.HasKey ("curr_energy")) {
			PlayerPrefs.SetInt ("curr_energy", 10);
		}
		if (!PlayerPrefs.HasKey ("curr_xp")) {
			PlayerPrefs.SetInt ("curr_xp", 0);
		}
		if (!PlayerPrefs.HasKey ("curr_lvl")) {
			PlayerPrefs.SetInt ("curr_lvl", 1);
		}
	}

	/// <summary>
	/// value is a delta added to the stored pref, but subtracted for energy; passing 0 only
	/// redraws. The xp and energy branches call back into this method.
	/// </summary>
	void setHeaderUI (string type, int value)
	{
        if (type == "lvl") {
			PlayerPrefs.SetInt ("curr_lvl", PlayerPrefs.GetInt ("curr_lvl") + value);
			currentLvl = PlayerPrefs.GetInt ("curr_lvl");
			lvlTxt.text = "" + currentLvl;
		}
		if (type == "xp") {
			PlayerPrefs.SetInt ("curr_xp", PlayerPrefs.GetInt ("curr_xp") + value);
			currentXp = PlayerPrefs.GetInt ("curr_xp");

			nextTargetXp = xpNeeded;
			xpText.text = "" + currentXp + "/" + nextTargetXp;
			xpBar.fillAmount = (float)currentXp / nextTargetXp;

			//IF YOU LEVELED UP
			if (currentXp >= nextTargetXp) {
				PlayerPrefs.SetInt ("curr_xp", currentXp - nextTargetXp);

				currentXp = PlayerPrefs.GetInt ("curr_xp");
				setHeaderUI ("lvl", 1);
				TextAsset txtAsset = Resources.Load ("CustomData/PlayerLevels") as TextAsset;
				readingXmlData(txtAsset.text);
				setHeaderUI ("xp", 0);
				nextTargetXp = xpNeeded;
				xpText.text = "" + currentXp + "/" + nextTargetXp;
				xpBar.fillAmount = (float)currentXp / nextTargetXp;
			}
				
		}
		if (type == "gold") {
			PlayerPrefs.SetInt ("total_gold", PlayerPrefs.GetInt ("total_gold") + value);
			goldTxt.text = "" + PlayerPrefs.GetInt ("total_gold");
		}
		if (type == "cash") {
			PlayerPrefs.SetInt ("total_cash", PlayerPrefs.GetInt ("total_cash") + value);
			cashTxt.text = "" + PlayerPrefs.GetInt ("total_cash");
		}
		if (type == "energy") {
			// Energy is spent, so value is subtracted. Example: 1 energy, spending 2 gives -1,
			// which resets to 10 and redraws through a zero spend.
			PlayerPrefs.SetInt ("curr_energy", PlayerPrefs.GetInt ("curr_energy") - value);
			currentEnergy = PlayerPrefs.GetInt ("curr_energy");
			TotalEnergy = PlayerPrefs.GetInt ("total_energy");
			if (currentEnergy < 0) {
				PlayerPrefs.SetInt ("curr_energy", 10);
				currentEnergy = PlayerPrefs.GetInt ("curr_energy");
				setHeaderUI ("energy", 0);
			}
			// Fraction of total_energy, e.g. 7 of 10 fills 0.7 of the bar.
			energyBar.fillAmount = (float)currentEnergy / TotalEnergy;
		}
		if (type == "score") {
			// player_score has no seeded default; GetInt yields 0 when the key is missing.
			PlayerPrefs.SetInt ("player_score", PlayerPrefs.GetInt ("player_score") + value);
			scoreTxt.text = "" + PlayerPrefs.GetInt ("player_score");
		}
	}
	#endregion

	#region MENUES

	/// <summary>
	/// Shows the Tasks entry named name and hides the rest; alpha, interactable and raycast
	/// blocking toggle together so hidden panels ignore taps. Each entry needs a CanvasGroup.
	/// </summary>
	public void OpenTask (string name)
	{
		foreach (GameObject go in Tasks) {
			if (go.name == name) {
				CanvasGroup canvas = go.GetComponent<CanvasGroup> ();
				canvas.alpha = 1f;
				canvas.interactable = true;
				canvas.blocksRaycasts = true;
			} else {
				CanvasGroup canvas = go.GetComponent<CanvasGroup> ();
				canvas.alpha = 0f;
				canvas.interactable = false;
				canvas.blocksRaycasts = false;
			}
		}
	}

	/// <summary>
	/// Same switching over Menues; the back-button label and LiveDeerObj follow the shown menu and
	/// stay unchanged if no menu matches.
	/// </summary>
	public void OpenMenu (string name)
	{
		foreach (GameObject go in Menues) {
			if (go.name == name) {
				CanvasGroup canvas = go.GetComponent<CanvasGroup> ();
				canvas.alpha = 1f;
				canvas.interactable = true;
				canvas.blocksRaycasts = true;
				if (go.name == "MainMenu") {
					backBtnTxt.text = "Exit";
				} else {
					backBtnTxt.text = "Back";
				}
				if (go.name == "LevelSelection") {
					LiveDeerObj.SetActive (true);
				} else {
					LiveDeerObj.SetActive (false);
				}
			} else {
				CanvasGroup canvas = go.GetComponent<CanvasGroup> ();
				canvas.alpha = 0f;
				canvas.interactable = false;
				canvas.blocksRaycasts = false;
			}
		}
	}

	/// <summary>
	/// Acts on the first menu whose alpha is exactly 1, as OpenMenu sets it, moves to its parent
	/// screen and reports the new screen to analytics. Each break matters: without it the newly
	/// shown menu could be found later in the same loop and navigated again.
	/// </summary>
	public void Back ()
	{
		foreach (GameObject go in Menues) {
			if (go.GetComponent <CanvasGroup> ().alpha == 1) {
				if (go.name == "MainMenu") {
					// On the main menu Back asks to exit instead of navigating, and skips this if
					// a popup already exists.
					if (!FindObjectOfType<PopUp> ()) {
						GameObject PopupInstance = Instantiate (popup);
						PopupInstance.name = "Exit";
						PopupInstance.GetComponent<RectTransform> ().SetParent (transform, false);
						PopupInstance.GetComponent <PopUp> ().setPopUp ("Exit", "Do you want to exit?", "Yes", "quit");
						FindObjectOfType<AllAds> ().RandomAdsShow ();
						Claim.SetActive (false);
					}
					break;
				} else if (go.name == "SeasonSelection") {
					OpenMenu ("MainMenu");
                            SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Home Screen");
					break;
				} else if (go.name == "WeaponStore") {
					OpenMenu ("LevelSelection");
                            SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Level Selection Screen");
					break;
				} else if (go.name == "LevelSelection") {
					OpenMenu ("SeasonSelection");
                            SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Season Screen");
					break;
				} else if (go.name == "Tasks") {
					OpenMenu ("MainMenu");
                            SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Home Screen");
					break;
				} else if (go.name == "GunStore") {
					//This happens When Back button is pressed from Game's unique weapon shop menu
					OpenMenu ("LevelSelection");
                            SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Level Selection Screen");
					break;
				} else if (go.name == "GameStore") {

					//This happens When Back button is pressed from Normal weapon shop menu
					OpenMenu ("MainMenu");
                            SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Home Screen");
					break;
				} else if (go.name == "Settings") {
					OpenMenu ("MainMenu");
                            SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Home Screen");
					break;
				} else if (go.name == "DailySpin") {
					OpenMenu ("MainMenu");
					if (Claim)
						Claim.SetActive (false);
					SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Home Screen");
					break;
				} else if (go.name == "MoreGames") {
					OpenMenu ("MainMenu");
                            SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Home Screen");
                            break;
				}
			}
		}
	}
	#endregion


	#region BROADCAST ON VALUES
	
	//On Kill Reward
	public void Hunt ()
	{
		// hunt is the stored lifetime count, while kills only counts calls on this instance.
		// Children receive the lifetime total through UpdateKills, and having no receiver is not
		// an error.
		PlayerPrefs.SetInt ("hunt", PlayerPrefs.GetInt ("hunt") + 1);
		kills++;
		callback.text = "Killed : " + kills;
		BroadcastMessage ("UpdateKills", PlayerPrefs.GetInt ("hunt"), SendMessageOptions.DontRequireReceiver);
	}

	int kills;
	bool isCounter;
	/// <summary>
	/// Counter state: Current is the shown value, Target where counting stops, Value the increments
	/// not yet written to prefs.
	/// </summary>
	int cashTarget = 0, cashCurrent, cashValue = 0, goldTarget = 0, goldCurrent, goldValue = 0;
	int xpTarget, xpCurrent, xpValue, lvlTarget, lvlCurrent, lvlValue;

	bool isCashUpdated = false, isGoldUpdated = false, isXpUpdated = false, isLevelUpdated = false;

	/// <summary>
	/// Prefs change only when Update finishes counting. cashValue accumulates, so a second call
	/// mid-count restarts from the stored total, yet the commit adds both increments.
	/// </summary>
	public void UpdateCash (int inc)
	{
		isCounter = true;
		cashCurrent = PlayerPrefs.GetInt ("total_cash");
		cashTarget = PlayerPrefs.GetInt ("total_cash") + inc;
		isCashUpdated = true;
		cashValue += inc;
		CashEffect.Play ();
	}

	/// <summary>
	/// Same flow as UpdateCash, ticking one gold per 0.1 s.
	/// </summary>
	public void UpdateGold (int inc)
	{
		isCounter = true;
		goldCurrent = PlayerPrefs.GetInt ("total_gold");
		goldTarget = PlayerPrefs.GetInt ("total_gold") + inc;
		goldValue += inc;
		isGoldUpdated = true;
		GoldEffect.Play ();

    }

	public void UpdateEnergy (int inc)
	{
		setHeaderUI ("energy", inc);
	}
	/// <summary>
	/// Only opens a popup and changes no balances here; below 10 energy it offers the buy when cash
	/// is at least 100, otherwise reports low cash or full energy. The last setPopUp argument is
	/// the action tag handed to PopUp.
	/// </summary>
	public void PurchaseEnergy ()
	{
		if (PlayerPrefs.GetInt ("curr_energy") < 10) {
			print ("Energy : " + PlayerPrefs.GetInt ("curr_energy"));
			if (PlayerPrefs.GetInt ("total_cash") >= 100) {
				GameObject PopupInstance = Instantiate (popup);
				PopupInstance.name = "EnergyPurchase";
				PopupInstance.GetComponent <PopUp> ().setPopUp ("Purchase Energy", "Click 'OK' to purchase 1 Energy for 100 Cash.", "OK", "energyPurchase");
				PopupInstance.gameObject.transform.SetParent (gameObject.transform, false);
			} else {
				GameObject PopupInstance = Instantiate (popup);
				PopupInstance.name = "NotEnoughCash";

				PopupInstance.GetComponent <PopUp> ().setPopUp ("Insufficient Cash", "Do you want to purchase Cash Packs?", "Store", "nocash");
				PopupInstance.gameObject.transform.SetParent (gameObject.transform, false);
			}
		} else {
			GameObject PopupInstance = Instantiate (popup);
			PopupInstance.name = "EnergyPurchase";
			PopupInstance.GetComponent <PopUp> ().setPopUp ("Energy FULL", "Get Back into the Action!", "OK", "ok");
			PopupInstance.gameObject.transform.SetParent (gameObject.transform, false);
		}
	}
	/// <summary>
	/// Adds exactly one energy whatever inc is, then redraws through a zero spend.
	/// </summary>
	public void EnergyAdd (int inc)
	{
		PlayerPrefs.SetInt ("curr_energy", PlayerPrefs.GetInt ("curr_energy") + 1);
		setHeaderUI ("energy", 0);		
	}
	public void UpdateXP (int inc)
	{
		setHeaderUI ("xp", inc);
	}

	/// <summary>
	/// inc is the number of levels added, and the callback text shows that same number.
	/// </summary>
	public void UpdateLevel (int inc)
	{
		callback.text = "Level " + inc + " Up";
		setHeaderUI ("lvl", inc);
	}

	public void UpdateScore (int inc)
	{
		setHeaderUI ("score", inc);
	}
	#endregion

	/// <summary>
	/// Deducts only when affordable, with an exact balance allowed: cost 500 with 500 cash leaves
	/// 0. When it returns false the stored cash is untouched.
	/// </summary>
	public bool buyFromCash (int cost)
	{
		if (cost <= PlayerPrefs.GetInt ("total_cash")) {
			PlayerPrefs.SetInt ("total_cash", PlayerPrefs.GetInt ("total_cash") - cost);
			setHeaderUI ("cash", 0);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Same rule as buyFromCash, applied to total_gold.
	/// </summary>
	public bool buyFromGold (int cost)
	{
		if (cost <= PlayerPrefs.GetInt ("total_gold")) {
			PlayerPrefs.SetInt ("total_gold", PlayerPrefs.GetInt ("total_gold") - cost);
			setHeaderUI ("gold", 0);
			return true;
		}

		return false;
	}
}
