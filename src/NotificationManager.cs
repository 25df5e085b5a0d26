/*
 * Keeps one persistent object that drives local Android notifications and the energy refill. When
 * the app is paused it schedules seven daily cash-bonus reminders, one per day for a week, plus a
 * 15-minute energy reminder if energy is below full, and it stamps the pause time under the
 * NowDate key. On resume it cancels all pending notifications. At startup it compares NowDate with
 * the clock and refills energy after more than 900 seconds away. It also asks the notification
 * plugin which notification opened the app, so it can show the matching reward popup. Popups are
 * built from GameController's popup prefab and parented under it, so a GameController must be in
 * the scene.
 */
using UnityEngine;
using System;

public class NotificationManager : MonoBehaviour
{
    public DateTime CurrentTime;
    public DateTime PreviousTime;
    DateTime OldDate;
    DateTime currentDate;

    /// <summary>
    /// Elapsed time from the saved NowDate to now, recomputed by checkDay and Start.
    /// </summary>
    TimeSpan Difference;

    /// <summary>
    /// Static, so it survives scene loads and records that a persistent instance already exists.
    /// </summary>
    public static bool isLoaded = false;

    /// <summary>
    /// Ensures NowDate exists, then logs the whole days elapsed since it. NowDate holds
    /// DateTime.ToBinary as a decimal string, so FromBinary restores the stored DateTime together
    /// with its kind.
    /// </summary>
    void checkDay()
    {
        // On first run the key is seeded with the current time, so the difference comes out near
        // zero.
        if (!PlayerPrefs.HasKey("NowDate"))
        {
            PlayerPrefs.SetString("NowDate", DateTime.Now.ToBinary().ToString());
        }

        currentDate = System.DateTime.Now;

        DateTime oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("NowDate")));
        print("oldDate: " + oldDate);


        // Days is the whole-day part only: 1 day 23 hours gives 1.
        Difference = currentDate.Subtract(oldDate);
        print("Difference: " + Difference.Days);


    }
    void Awake()
    {
        // The first instance persists and registers with the plugin. Any copy created when a scene
        // containing this object loads again destroys itself, so the handler is registered once.
        if (!isLoaded)
        {
            DontDestroyOnLoad(this.gameObject);
            isLoaded = true;
            // The handler is subscribed before the id is requested, so a reply delivered during
            // the request still reaches it.
            SA_Singleton<AndroidNotificationManager>.instance.OnNotificationIdLoaded += OnNotificationIdLoaded;
            SA_Singleton<AndroidNotificationManager>.instance.LocadAppLaunchNotificationId();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// Receives the id of the notification that launched the app. Ids 1 to 7 are the daily bonuses
    /// from LaunchNotification and pay id*200 cash; for example, id 3 shows 600 and passes action
    /// "addcash600" to the popup. Id 8 is the energy reminder. Every id, in range or not, is then
    /// cancelled.
    /// </summary>
    void OnNotificationIdLoaded(int notificationid)
    {
        if (notificationid > 0 && notificationid < 8)
        {
            GameObject _popup = Instantiate(GameObject.FindObjectOfType<GameController>().popup);
            _popup.name = "DailyBonus";
            _popup.gameObject.transform.SetParent(GameObject.FindObjectOfType<GameController>().gameObject.transform, false);
            _popup.GetComponent<PopUp>().setPopUp("Daily Bonus", "You got a daily bonus of " + (notificationid*200).ToString() + " Cash.\nCome back tomorrow for more...", "COLLECT REWARD", "addcash" + (notificationid * 200).ToString());

        }
        if (notificationid.Equals(8))
        {

            EnergyFullNotification();
        }
        SA_Singleton<AndroidNotificationManager>.Instance.CancelLocalNotification(notificationid, true);
    }
    /// <summary>
    /// Sets stored energy to the full value of 10, refreshes the GameController display and shows
    /// an OK popup.
    /// </summary>
    public void EnergyFullNotification()
    {
        PlayerPrefs.SetInt("curr_energy", 10);
        GameObject.FindObjectOfType<GameController>().UpdateEnergy(0);
        GameObject _popup = Instantiate(GameObject.FindObjectOfType<GameController>().popup);
        _popup.gameObject.transform.SetParent(GameObject.FindObjectOfType<GameController>().gameObject.transform, false);
        _popup.GetComponent<PopUp>().setPopUp("Energy FULL", "Get Back into the Action.", "OK", "ok");
    }
    /// <summary>
    /// Refills energy if more than 900 seconds have passed since NowDate was last written on pause
    /// or quit; this is the same 15 minutes as the id 8 reminder. Example: paused at 12:00 with 4
    /// energy and started at 12:20 gives 1200 seconds, so energy becomes 10 and the popup shows.
    /// Unity calls Start once per component and this object persists, so the check runs on the
    /// first scene load only.
    /// </summary>
    void Start()
    {
        if (!PlayerPrefs.HasKey("NowDate"))
        {
            PlayerPrefs.SetString("NowDate", DateTime.Now.ToBinary().ToString());
        }

        currentDate = System.DateTime.Now;

        DateTime oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("NowDate")));
        print("oldDate: " + oldDate);


        Difference = currentDate.Subtract(oldDate);
        // Both conditions must hold: a full or overfull energy value skips the refill and the
        // popup.
        if (Difference.TotalSeconds > 900 && PlayerPrefs.GetInt("curr_energy") < 10)
        {
            PlayerPrefs.SetInt("curr_energy", 10);
            GameObject.FindObjectOfType<GameController>().UpdateEnergy(0);
            GameObject _popup = Instantiate(GameObject.FindObjectOfType<GameController>().popup);
            _popup.gameObject.transform.SetParent(GameObject.FindObjectOfType<GameController>().gameObject.transform, false);
            _popup.GetComponent<PopUp>().setPopUp("Energy FULL", "Get Back into the Action.", "OK", "ok");
        }

        print("diff in T Seconds :  " + Difference.TotalSeconds);

    }
    /// <summary>
    /// Builds and schedules the local notifications. Notification n (1 to 7) fires n*86400 seconds,
    /// that is n days, after scheduling and advertises n*200 cash, matching what
    /// OnNotificationIdLoaded pays for that id. The fixed ids tie each notification to its handling
    /// in OnNotificationIdLoaded.
    /// </summary>
    public void LaunchNotification()
    {
        AndroidNotificationBuilder Daynotification1 = new AndroidNotificationBuilder(1, "Forest Sniper: Modern Marine", "Free 200 Cash Bonus! Claim your Reward!", 86400);
        AndroidNotificationBuilder Daynotification2 = new AndroidNotificationBuilder(2, "Forest Sniper: Modern Marine", "Free 400 Cash Bonus! Claim your Reward!", 2 * 86400);
        AndroidNotificationBuilder Daynotification3 = new AndroidNotificationBuilder(3, "Forest Sniper: Modern Marine", "Free 600 Cash Bonus! Claim your Reward!", 3 * 86400);
        AndroidNotificationBuilder Daynotification4 = new AndroidNotificationBuilder(4, "Forest Sniper: Modern Marine", "Free 800 Cash Bonus! Claim your Reward!", 4 * 86400);
        AndroidNotificationBuilder Daynotification5 = new AndroidNotificationBuilder(5, "Forest Sniper: Modern Marine", "Free 1000 Cash Bonus! Claim your Reward!", 5 * 86400);
        AndroidNotificationBuilder Daynotification6 = new AndroidNotificationBuilder(6, "Forest Sniper: Modern Marine", "Free 1200 Cash Bonus! Claim your Reward!", 6 * 86400);
        AndroidNotificationBuilder Daynotification7 = new AndroidNotificationBuilder(7, "Forest Sniper: Modern Marine", "Free 1400 Cash Bonus! Claim your Reward!", 7 * 86400);
        Daynotification1.SetIconName("notification_icon_name");                                           //sets the small icon for the notificaiton
        Daynotification1.SetSoundName("sound_notify"); //setting notificaiton Sound
        Daynotification1.SetVibration(true);

        Daynotification2.SetIconName("notification_icon_name");                                           //sets the small icon for the notificaiton
        Daynotification2.SetSoundName("sound_notify"); //setting notificaiton Sound
        Daynotification2.SetVibration(true);


        Daynotification3.SetIconName("notification_icon_name");                                           //sets the small icon for the notificaiton
        Daynotification3.SetSoundName("sound_notify"); //setting notificaiton Sound
        Daynotification3.SetVibration(true);

        Daynotification4.SetIconName("notification_icon_name");                                           //sets the small icon for the notificaiton
        Daynotification4.SetSoundName("sound_notify"); //setting notificaiton Sound
        Daynotification4.SetVibration(true);

        Daynotification5.SetIconName("notification_icon_name");                                           //sets the small icon for the notificaiton
        Daynotification5.SetSoundName("sound_notify"); //setting notificaiton Sound
        Daynotification5.SetVibration(true);

        Daynotification6.SetIconName("notification_icon_name");                                           //sets the small icon for the notificaiton
        Daynotification6.SetSoundName("sound_notify"); //setting notificaiton Sound
        Daynotification6.SetVibration(true);

        Daynotification7.SetIconName("notification_icon_name");                                           //sets the small icon for the notificaiton
        Daynotification7.SetSoundName("sound_notify"); //setting notificaiton Sound
        Daynotification7.SetVibration(true);

        SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(Daynotification1);
        SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(Daynotification2);
        SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(Daynotification3);
        SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(Daynotification4);
        SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(Daynotification5);
        SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(Daynotification6);
        SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(Daynotification7);

        // The energy reminder (id 8, 60*15 = 900 seconds) is scheduled only when energy is below
        // the full 10.
        if (PlayerPrefs.GetInt("curr_energy") < 10)
        {
            AndroidNotificationBuilder normalNotification = new AndroidNotificationBuilder(8, "Energy Filled!", "You Energy is refilled! Get Back for the Action", 60 * 15);
            normalNotification.SetIconName("notification_icon_name");                                           //sets the small icon for the notificaiton
            normalNotification.SetSoundName("sound_notify"); //setting notificaiton Sound
            normalNotification.SetVibration(true);

            SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(normalNotification);
        }
    }

    /// <summary>
    /// Pausing schedules every reminder and records the time for Start's refill check. Resuming
    /// cancels every pending notification, so reminders fire only while the app stays in the
    /// background.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        Debug.Log("Paused");
        if (pause)
        {
            LaunchNotification();

            // Written after scheduling, so NowDate reflects the moment the app left the
            // foreground.
            PlayerPrefs.SetString("NowDate", DateTime.Now.ToBinary().ToString());
        }
        else
        {
            SA_Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications();
        }
    }

    /// <summary>
    /// Stamps NowDate on quit as well, so the next Start measures time from the exit.
    /// </summary>
    void OnApplicationQuit()
    {
        PlayerPrefs.SetString("NowDate", DateTime.Now.ToBinary().ToString());
    }

}
