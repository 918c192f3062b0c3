/*
 * A static helper that starts playback on the given AudioSource.
 */
using UnityEngine;

public static class Methods
{
    public static void playSound(AudioSource source)
    {
        source.Play();
    }
}
