// Stand-in for PlayHaven's ad manager: logs the content asked for; no content ever loads.
using UnityEngine;

public static class AdManager
{
    public static void ShowPHContent(string placement) => Debug.Log("PlayHaven content asked: " + placement);
}
