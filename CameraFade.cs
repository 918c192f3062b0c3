using UnityEngine;

// The colour laid over the whole screen, faded from one colour to another over time.
public class CameraFade : MonoBehaviour
{
    public Color screenOverlayColor;
    Color fadeFrom, fadeTo;
    float fadeDuration, fadeTime;

    public void SetScreenOverlayColor(Color color)
    {
        // Setting fadeTo as well makes Update treat the fade as finished, so this colour isn't
        // overwritten.
        screenOverlayColor = fadeTo = color;
    }

    public void StartFade(Color color, float seconds)
    {
        fadeFrom = screenOverlayColor;
        fadeTo = color;
        fadeDuration = seconds;
        fadeTime = 0f;
    }

    void Update()
    {
        // Lerp clamps its factor at 1, so the colour ends exactly at fadeTo and this check stops
        // the fade. A zero duration reaches it on the first frame.
        if (screenOverlayColor == fadeTo)
            return;
        fadeTime += Time.deltaTime;
        screenOverlayColor = Color.Lerp(fadeFrom, fadeTo, fadeTime / fadeDuration);
    }
}
