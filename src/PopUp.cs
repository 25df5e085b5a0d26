/*
 * Shows a dialog with a title, a message and one button, and turns the button press into a game
 * effect chosen by a string tag. A caller instantiates the popup, then calls setPopUp to fill in
 * the texts and the tag. PopUpAction later compares that tag against a fixed set of names and
 * quits the app, opens a store menu, adds or spends cash and gold, unlocks a season or resumes
 * play. Most branches end in closePopUp, which destroys the object after a short delay. Both the
 * opening sound and the click sound play only when the "Sounds" preference allows it.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class PopUp : MonoBehaviour {

	public Text title;
	public Text msg;
	public Text buttonText;

	/// <summary>
	/// Tag that PopUpAction matches with exact, case-sensitive Equals. A tag that matches no branch
	/// makes the button do nothing, and a null tag throws.
	/// </summary>
	public string action;

	public AudioClip clicked;
	public AudioClip popupSound;

	/// <summary>
	/// Plays popupSound once, when the popup first becomes active.
	/// </summary>
	void Start(){
		Sound (popupSound);
	}

	/// <summary>
	/// Plays only when "Sounds" is stored as exactly "True"; any other stored value keeps it
	/// silent. Needs an AudioSource on the same GameObject.
	/// </summary>
	void Sound(AudioClip aud){
		if (PlayerPrefs.GetString ("Sounds").Equals ("True")) {
			GetComponent<AudioSource> ().PlayOneShot (aud);
		}
	}

	/// <summary>
	/// Replaces all three texts and the tag. PopUpAction also calls it to turn the current popup
	/// into an "ok" notice without closing it.
	/// </summary>
	public void setPopUp(string label, string des, string btnText, string act){
		action = act;
		title.text = label;
		msg.text = des;
		buttonText.text = btnText;
	}

	public void PopUpAction(){
		Sound (clicked);
		if (action.Equals ("quit")) {
			FindObjectOfType<NotificationManager> ().LaunchNotification ();
			// Stores the current time as the string form of DateTime.ToBinary, so
			// DateTime.FromBinary can restore it, before the app quits.
			PlayerPrefs.SetString ("NowDate", System.DateTime.Now.ToBinary ().ToString ());
			closePopUp ();
			Application.Quit ();
		} else if (action.Equals ("review")) {
			PlayerPrefs.SetString ("Review", "Done");
			Application.OpenURL ("https://play.google.com/store/apps/dev?id=DEVELOPER_ID_PLACEHOLDER");
			closePopUp ();
		} else if (action.Equals ("FreeSpinVideo")) {
			AllAds.Instance.RandomIncentivizedAdsShow ();
			closePopUp ();
		} else if (action.Equals ("energyLowForPlay")) {
			FindObjectOfType<GameController> ().PurchaseEnergy ();
			closePopUp ();
		} else if (action.Equals ("hint")) {
			PlayerPrefs.SetString ("Hint", "Done");
			closePopUp ();
		} else if (action.Equals ("sens")) {
			FindObjectOfType<GamePlayController> ().setPauseStatus (false);
			closePopUp ();
		} else if (action.Equals ("ok")) {
			closePopUp ();
		} else if (action.Equals ("energyPurchase")) {
			// Spends 100 cash for 1 energy. For example, with 150 cash and 4 energy you end with
			// 50 cash and 5 energy. With 10 or more energy the popup stays open and becomes an
			// "Energy FULL" notice. With under 100 cash, no branch runs and the popup stays as it
			// is.
			if (PlayerPrefs.GetInt ("total_cash") >= 100) {
				if (PlayerPrefs.GetInt ("curr_energy") >= 10) {
					setPopUp ("Energy FULL", "Complete Your Mission Now!", "OK", "ok");
				} else {
					FindObjectOfType<GameController> ().UpdateCash (-100);
					FindObjectOfType<GameController> ().EnergyAdd (1);
					closePopUp ();
				}
			}
		} else if (action.Equals ("nogold")) {
			FindObjectOfType<GameController> ().OpenMenu ("GameStore");
			FindObjectOfType<InappStore> ().showPack ("GoldPacks");
			closePopUp ();
		} else if (action.Equals ("addreward")) {
			FindObjectOfType<GameController> ().UpdateCash (100);
			closePopUp ();
		} else if (action.Equals ("nocash")) {
			FindObjectOfType<GameController> ().OpenMenu ("GameStore");
			FindObjectOfType<InappStore> ().showPack ("CashPacks");
			closePopUp ();
		} else if (action.Equals ("purchaseSeasonAutumn")) {
			// A season costs 200 gold and is recorded under its own preference key as "unlocked".
			// When gold is short, a new "nogold" popup replaces this one.
			if (PlayerPrefs.GetInt ("total_gold") >= 200) {
				FindObjectOfType<GameController> ().UpdateGold (-200);
				PlayerPrefs.SetString ("autumn", "unlocked");
				closePopUp ();
			} else {
				GameObject po = Instantiate (FindObjectOfType<GameController> ().popup);
				po.GetComponent<PopUp> ().setPopUp ("Not Enough Gold", "Do you want to purchase Gold packs?", "YES", "nogold");
				// worldPositionStays is false, so the new popup keeps its prefab layout under the
				// GameController object.
				po.transform.SetParent (FindObjectOfType<GameController> ().gameObject.transform, false);
				closePopUp ();
			}
		} else if (action.Equals ("purchaseSeasonSnow")) {
			if (PlayerPrefs.GetInt ("total_gold") >= 200) {
				FindObjectOfType<GameController> ().UpdateGold (-200);
				PlayerPrefs.SetString ("snow", "unlocked");
				closePopUp ();
			} else {
				GameObject po = Instantiate (FindObjectOfType<GameController> ().popup);
				po.GetComponent<PopUp> ().setPopUp ("Not Enough Gold", "Do you want to purchase Gold packs?", "YES", "nogold");
				po.transform.SetParent (FindObjectOfType<GameController> ().gameObject.transform, false);
				closePopUp ();
			}
		} else if (action.Equals ("addcash200")) {
			// Each daily amount adds its cash and resets "Login" to "NotDone".
			FindObjectOfType<GameController> ().UpdateCash (200);
			PlayerPrefs.SetString ("Login", "NotDone");
			closePopUp ();
		} else if (action.Equals ("addcash400")) {
			FindObjectOfType<GameController> ().UpdateCash (400);
			PlayerPrefs.SetString ("Login", "NotDone");
			closePopUp ();
		} else if (action.Equals ("addcash600")) {
			FindObjectOfType<GameController> ().UpdateCash (600);
			PlayerPrefs.SetString ("Login", "NotDone");
			closePopUp ();
		} else if (action.Equals ("addcash800")) {
			FindObjectOfType<GameController> ().UpdateCash (800);
			PlayerPrefs.SetString ("Login", "NotDone");
			closePopUp ();
		} else if (action.Equals ("addcash1000")) {
			FindObjectOfType<GameController> ().UpdateCash (1000);
			PlayerPrefs.SetString ("Login", "NotDone");
			closePopUp ();
		} else if (action.Equals ("addcash1200")) {
			FindObjectOfType<GameController> ().UpdateCash (1200);
			PlayerPrefs.SetString ("Login", "NotDone");
			closePopUp ();
		} else if (action.Equals ("addcash1400")) {
			FindObjectOfType<GameController> ().UpdateCash (1400);
			PlayerPrefs.SetString ("Login", "NotDone");
			closePopUp ();
		} else if (action.Equals ("AK 47") || action.Equals ("M 16") || action.Equals ("HK MP5") || action.Equals ("M 107") || action.Equals ("MK 11") || action.Equals ("M4A 1")) {
			FindObjectOfType<GameController> ().OpenMenu ("GunStore");
			FindObjectOfType<GunStore> ().getDataForGun (PlayerPrefs.GetString ("GPSeries"), action);
			closePopUp ();
		} else if (action.Equals ("Close_PopPup")) {
			closePopUp ();
		} else if (action.Equals ("Close_PopPup_Open_Store")) {
			closePopUp ();
			// The store opens after closing starts; the popup is destroyed only once the 0.2 s
			// delay has passed.
			GameController.Instance.OpenMenu ("GameStore");
		} 
	}

	/// <summary>
	/// Clearing the tag means a second press during the 0.2 s delay matches no branch and does
	/// nothing. For "sens" it also unpauses gameplay before destruction.
	/// </summary>
	public void closePopUp(){
		if (action.Equals ("sens")) {
			FindObjectOfType<GamePlayController> ().setPauseStatus (false);
			Destroy (gameObject, 0.2f);
		} else {
			Destroy (gameObject, 0.2f);
		}
		action = "";
	}

}
