/*
 * Raises the static OnContinuePressed event; the empty default delegate lets it fire with no
 * subscribers.
 */
using System;
using UnityEngine;

public class LevelCompleteFailScript : MonoBehaviour
{
    public static event Action OnContinuePressed = delegate { };

    void OnContinueButtonPressed()
    {
        OnContinuePressed();
    }
}
