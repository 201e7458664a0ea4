using UnityEngine;

// Mixpanel event actions; remembers the last checkpoint reached
[AddComponentMenu("Miscellaneous/Mixpanel Event Action")]
public class MixpanelEventAction : BaseScript
{
    // The last checkpoint event sent, set when a level loads
    public static string LastCheckpoint;
}
