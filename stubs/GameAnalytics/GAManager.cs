// Stand-in for the GameAnalytics manager: logs each design event; nothing is sent.
using UnityEngine;

public class GAManager : SingeltonBase<GAManager>
{
    public void LogDesignEvent(string eventName) => Debug.Log("GameAnalytics design event: " + eventName);
}
