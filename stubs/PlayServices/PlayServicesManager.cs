// Stand-in for Google Play games services: never signed in, so no leaderboard shows.
using UnityEngine;

public static class PlayServicesManager
{
    public static void ShowLeaderboard() => Debug.Log("Play services leaderboard: not signed in");
}
