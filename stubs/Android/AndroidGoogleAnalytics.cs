// Stand-in for the Android native plugin (Google Analytics): events are written to the log ("analytics: ...").
using UnityEngine;

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
    string m_trackerId;
    bool m_advertisingIdCollection;

    public void StartTracking()
    {
    }

    public void SetTrackerID(string trackingID)
    {
        m_trackerId = trackingID;
    }

    public void EnableAdvertisingIdCollection(bool enabled)
    {
        m_advertisingIdCollection = enabled;
    }

    public void SendEvent(string category, string action, string label)
    {
        Debug.Log("analytics: " + category + " " + action + " " + label);
    }
}
