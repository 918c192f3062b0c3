/*
 * Holds a reference to a black-screen object and adds no behaviour.
 */
using UnityEngine;

public class tutorialScripts : MonoBehaviour
{
    public GameObject blackScreen;
}
