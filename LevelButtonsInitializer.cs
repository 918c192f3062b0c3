using UnityEngine;

// The levels screen: a page of ten level buttons for each chapter, each button locked until its level is unlocked.
public class LevelButtonsInitializer : MonoBehaviour
{
    public GameObject[] chapters;
    public GameObject[] levelLocks;

    public void refreshLevels()
    {
        // Lock i belongs to level i + 1, since levels count from 1.
        for (int i = 0; i < levelLocks.Length; i++)
            levelLocks[i].SetActive(!PreferenceManager.isLevelUnlocked(i + 1));
    }

    public void Chapter1Call()
    {
        ShowChapter(0);
    }

    public void Chapter2Call()
    {
        ShowChapter(1);
    }

    public void Chapter3Call()
    {
        ShowChapter(2);
    }

    void ShowChapter(int chapter)
    {
        // Shows only the chosen page; an index past the array hides them all.
        for (int i = 0; i < chapters.Length; i++)
            chapters[i].SetActive(i == chapter);
    }
}
