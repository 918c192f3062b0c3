/*
 * Activates the level-complete screen's object when lvlComplete is called.
 */
using UnityEngine;

public class HudScript : MonoBehaviour
{
    public LevelCompleteFailScript levelCompleteScreen;

    public void lvlComplete(bool failed)
    {
        levelCompleteScreen.gameObject.SetActive(true);
    }
}
