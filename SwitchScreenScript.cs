using UnityEngine;

// The loading scene's script; Target is the level it goes on to.
public class SwitchScreenScript : MonoBehaviour
{
    public static string Target;

    /// <summary>
    /// Target must be set before this scene loads, because Start reads it only once.
    /// </summary>
    void Start()
    {
        Application.LoadLevel(Target);
    }
}
