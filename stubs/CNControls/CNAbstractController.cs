// Stand-in for CN Controls' CNAbstractController, an on-screen control read by axis; not the real library.
using UnityEngine;

public abstract class CNAbstractController : MonoBehaviour
{
    public float DragRadius = 1f;

    // The host's part: where the finger holds the stick, from its base (zero when released).
    public Vector2 touch;

    public float GetAxis(string axisName)
    {
        if (!enabled) return 0f;
        Vector2 axes = touch * (1f / Mathf.Max(touch.magnitude, DragRadius));
        return axisName == "Horizontal" ? axes.x : axisName == "Vertical" ? axes.y : 0f;
    }
}
