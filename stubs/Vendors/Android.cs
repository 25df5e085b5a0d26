// Stand-in for the Android native plug-in (SA_Singleton<T>, GooglePlayConnection and its result,
// AndroidNotificationManager, AndroidNotificationBuilder). No device and no sign-in service:
// sign-in answers through the events, from the setting GOOGLE_PLAY_ACCOUNT (signed in when set);
// notifications are kept in memory; the id of the notification the app was opened from is the
// setting ANDROID_LAUNCH_NOTIFICATION_ID (none by default).
using System;
using System.Collections.Generic;
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    public static T instance { get { return Instance; } }
}

public enum GP_ConnectionResultCode { SUCCESS = 0, SIGN_IN_REQUIRED = 4 }

public class GooglePlayConnectionResult
{
    public GP_ConnectionResultCode code;
    public bool IsSuccess { get { return code == GP_ConnectionResultCode.SUCCESS; } }
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public static event Action ActionPlayerConnected = delegate { };
    public static event Action ActionPlayerDisconnected = delegate { };
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };

    public void Connect()
    {
        string account = Environment.GetEnvironmentVariable("GOOGLE_PLAY_ACCOUNT");
        Debug.Log("Play services: connecting " + (string.IsNullOrEmpty(account) ? "with no account" : account));
        var result = new GooglePlayConnectionResult
        {
            code = string.IsNullOrEmpty(account) ? GP_ConnectionResultCode.SIGN_IN_REQUIRED : GP_ConnectionResultCode.SUCCESS
        };
        // Both events fire before Connect returns. The real plug-in answers later, once the
        // device's sign-in attempt has finished.
        ActionConnectionResultReceived(result);
        if (result.IsSuccess) ActionPlayerConnected();
        else ActionPlayerDisconnected();
    }
}

public class AndroidNotificationBuilder
{
    public AndroidNotificationBuilder(int id, string title, string message, int time)
    {
        Id = id; Title = title; Message = message; Time = time;
    }

    public int Id { get; private set; }
    public string Title { get; private set; }
    public string Message { get; private set; }
    /// <summary>Seconds from now.</summary>
    public int Time { get; private set; }
    public string IconName { get; private set; }
    public string SoundName { get; private set; }
    public bool Vibration { get; private set; }

    public void SetIconName(string name) { IconName = name; }
    public void SetSoundName(string name) { SoundName = name; }
    public void SetVibration(bool vibration) { Vibration = vibration; }
}

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager>
{
    public Action<int> OnNotificationIdLoaded = delegate { };

    /// <summary>The notifications scheduled and not cancelled.</summary>
    public readonly List<AndroidNotificationBuilder> Scheduled = new List<AndroidNotificationBuilder>();

    public void ScheduleLocalNotification(AndroidNotificationBuilder builder)
    {
        Scheduled.RemoveAll(n => n.Id == builder.Id);
        Scheduled.Add(builder);
        Debug.Log("Notification " + builder.Id + " scheduled in " + builder.Time + " s: " + builder.Message);
    }

    public void CancelLocalNotification(int id, bool clearFromPrefs)
    {
        Scheduled.RemoveAll(n => n.Id == id);
    }

    public void CancelAllLocalNotifications()
    {
        Scheduled.Clear();
        Debug.Log("Notifications cancelled");
    }

    public void LocadAppLaunchNotificationId()
    {
        int.TryParse(Environment.GetEnvironmentVariable("ANDROID_LAUNCH_NOTIFICATION_ID"), out int id);
        OnNotificationIdLoaded(id);
    }
}
