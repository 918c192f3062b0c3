/*
 * Shows one of the player's hand objects at a time by index, or hides the extinguisher (0) or the
 * hose (1) alone.
 */
using UnityEngine;

public class AttackAnimationEventReciever : MonoBehaviour
{
    public WeaponCollisionCheck weapon;
    // The hand objects: 0 extinguisher, 1 hose, 2 empty hand, 3 super move.
    public GameObject[] playerHandComponents;
    public GameObject FireExtingusherButton;

    public void enableComponent(int num)
    {
        for (int i = 0; i < playerHandComponents.Length; i++)
        {
            // Only the object at num stays active, and a num outside 0 to Length - 1 hides them
            // all.
            playerHandComponents[i].SetActive(i == num);
        }
    }

    public void disable_fire_exting_E()
    {
        playerHandComponents[0].SetActive(false);
    }

    public void disable_fire_hose_E()
    {
        playerHandComponents[1].SetActive(false);
    }
}
