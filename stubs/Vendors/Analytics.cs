// Stand-in for the analytics plug-ins (GoogleAnalyticsV4, EventHitBuilder, AndroidGoogleAnalytics):
// each hit is logged; nothing is sent.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void LogScreen(string title) { Debug.Log("Analytics screen: " + title); }
    public void LogEvent(EventHitBuilder builder) { Debug.Log("Analytics event: " + builder.category + " / " + builder.action); }
}

public class EventHitBuilder
{
    internal string category = "", action = "";
    public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
    public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
}

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
    public void SendView(string appScreen) { Debug.Log("Analytics view: " + appScreen); }
}
