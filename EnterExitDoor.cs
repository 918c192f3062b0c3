using UnityEngine;

// The player's door trigger; overrideMovement tells whether something else moves the player through the door.
public class EnterExitDoor : MonoBehaviour
{
    /// <summary>
    /// MainMenu clears this before walking the player through the door.
    /// </summary>
    public bool overrideMovement;
}
