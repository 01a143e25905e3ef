// Analytics stand-in: no tracking service is rebuilt; each hit is logged as one line.
using UnityEngine;

public class Analytics
{
    public static AnalyticsTracker gua = new AnalyticsTracker();
}

public class AnalyticsTracker
{
    public void sendEventHit(string category, string action)
    {
        Debug.Log("Analytics: " + category + " / " + action);
    }

    public void sendEventHit(string category, string action, string label, long value)
    {
        Debug.Log("Analytics: " + category + " / " + action + (label != null ? " / " + label : "") + (value >= 0 ? " / " + value : ""));
    }
}
