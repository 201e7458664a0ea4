// Stand-in for the Mixpanel analytics service's client: events are written to the log, not sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Mixpanel
{
    public static string DistinctID;

    public static void SendEvent(string eventName, Dictionary<string, object> properties = null)
    {
        string sent = properties == null ? "" : string.Concat(properties.Select(p => " " + p.Key + "=" + p.Value));
        Debug.Log("Mixpanel event " + eventName + " for " + DistinctID + sent);
    }
}
