/*
 * Hides every gun object. directStart places the player at a position and only then enables its
 * control script.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    public MonoBehaviour controlScript;
    public GameObject[] guns;

    public void hideGuns()
    {
        foreach (GameObject gun in guns)
        {
            gun.SetActive(false);
        }
    }

    public void directStart(Vector3 position)
    {
        transform.position = position;
        controlScript.enabled = true;
    }
}
