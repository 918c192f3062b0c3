/*
 * Holds a private flag, set through SetIsPlayer, that marks whether this weapon is the player's.
 */
using UnityEngine;

public class WeaponCollisionCheck : MonoBehaviour
{
    bool isPlayer;

    public void SetIsPlayer(bool value)
    {
        isPlayer = value;
    }
}
