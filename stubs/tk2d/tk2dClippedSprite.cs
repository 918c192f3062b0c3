// Stand-in for 2D Toolkit's tk2dClippedSprite, a sprite shown up to its clip corner; not the real library.
using UnityEngine;

public class tk2dClippedSprite : MonoBehaviour
{
    public Vector2 clipTopRight = Vector2.one;
}
