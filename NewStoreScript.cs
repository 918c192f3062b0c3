using UnityEngine;

// The weapons store: item i + 1 shows whether it is bought and equipped; its in-app panel sells cash.
public class NewStoreScript : MonoBehaviour
{
    public GameObject[] boughtMarks, equippedMarks;
    public GameObject inAppPanel;

    /// <summary>
    /// Store items are numbered from 1, so mark i shows item i + 1. equippedMarks must be at least
    /// as long as boughtMarks.
    /// </summary>
    public void refreshItems()
    {
        for (int i = 0; i < boughtMarks.Length; i++)
        {
            boughtMarks[i].SetActive(PreferenceManager.isItemBought(i + 1));
            equippedMarks[i].SetActive(PreferenceManager.getItemEquipped() == i + 1);
        }
    }

    public void ShowInAppPanel(bool show)
    {
        inAppPanel.SetActive(show);
    }
}
