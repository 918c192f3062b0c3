/*
 * Keeps this object at a fixed offset from the camera, measured at Start; only its position
 * follows the camera, not its rotation.
 */
using System;
using UnityEngine;

[Serializable]
public class Sun : MonoBehaviour
{
	public Transform relativeCamera;

	private Vector3 initialOffset;

	public void Start()
	{
		this.initialOffset = this.transform.position - this.relativeCamera.position;
	}

	public void Update()
	{
		this.transform.position = this.relativeCamera.position + this.initialOffset;
	}
}
