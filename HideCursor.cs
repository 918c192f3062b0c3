/*
 * Applies the cursor visibility and lock flags every frame, and flips both of them when toggleKey
 * is pressed.
 */
using System;
using UnityEngine;

[Serializable]
public class HideCursor : MonoBehaviour
{
	public bool showCursor;

	public bool lockCursor;

	public KeyCode toggleKey;

	public void Start()
	{
	}

	public void Update()
	{
		Screen.showCursor = this.showCursor;
		Screen.lockCursor = this.lockCursor;
		if (Input.GetKeyDown(this.toggleKey))
		{
			this.showCursor = !this.showCursor;
			// Both flags flip together, so if they start out different they always stay different.
			this.lockCursor = !this.lockCursor;
		}
	}
}
