/*
 * Moves this object to resetPosition when resetKey is pressed. If useInitialPosition is set, that
 * position is first taken from where the object starts.
 */
using System;
using UnityEngine;

[Serializable]
public class ResetPosition : MonoBehaviour
{
	public KeyCode resetKey = KeyCode.R;

	public bool useInitialPosition;

	public Vector3 resetPosition;

	public void Start()
	{
		if (this.useInitialPosition)
		{
			this.resetPosition = base.transform.position;
		}
	}

	public void Update()
	{
		if (Input.GetKeyDown(this.resetKey))
		{
			base.transform.position = this.resetPosition;
		}
	}
}
