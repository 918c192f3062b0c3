/*
 * Keeps this object at the offset from target it had at Start, reapplied in LateUpdate; DISABLED
 * stops the follow.
 */
using UnityEngine;

public class Follow : MonoBehaviour
{
    public enum ObjecState
    {
        ENABLED,
        DISABLED
    }

    public ObjecState State;
    public Transform target;
    Vector3 offset;

    void Start()
    {
        offset = transform.position - target.position;
    }

    void LateUpdate()
    {
        if (State == ObjecState.ENABLED)
        {
            transform.position = target.position + offset;
        }
    }
}
