// Stand-in for 2D Toolkit's scrollable area: keeps its scroll position (0 to 1); nothing is drawn.
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
    public float Value { get; private set; }

    public void SetScrollPercentWithoutEvent(float newScrollPercent) => Value = Mathf.Clamp01(newScrollPercent);
}
