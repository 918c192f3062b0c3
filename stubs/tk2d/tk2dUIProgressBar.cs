// Stand-in for 2D Toolkit's tk2dUIProgressBar, a bar filled from 0 to 1; not the real library.
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour
{
    float percent;

    public float Value { get => percent; set => percent = Mathf.Clamp01(value); }
}
