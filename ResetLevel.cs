/*
 * Reloads the scene at build index 0 when resetKey is pressed.
 */
using System;
using UnityEngine;

[Serializable]
public class ResetLevel : MonoBehaviour
{
	public KeyCode resetKey;

	public void Start()
	{
	}

	public void Update()
	{
		if (Input.GetKeyDown(this.resetKey))
		{
			Application.LoadLevel(0);
		}
	}
}
