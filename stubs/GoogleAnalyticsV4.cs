// Stand-in for the GoogleAnalyticsV4 analytics plug-in: it writes each call with Debug.Log and
// sends nothing.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void StartSession() => Debug.Log("Analytics: session started");

    public void StopSession() => Debug.Log("Analytics: session stopped");

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) =>
        Debug.Log("Analytics: " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
}
