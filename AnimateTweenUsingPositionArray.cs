using System;
using UnityEngine;

// Moves its object to one of its set world positions (a screen's shown and hidden places).
public class AnimateTweenUsingPositionArray : MonoBehaviour
{
    public Vector3[] positions;
    public float time = 0.5f;

    public void MoveToPostion(int index, bool instant = false, float delay = 0f, Action onComplete = null)
    {
        // An instant move still runs as a zero-length tween, so delay and onComplete still apply.
        LeanTween.move(gameObject, positions[index], instant ? 0f : time).setEase(LeanTweenType.easeOutBack).setDelay(delay).setOnComplete(onComplete);
    }
}
