/*
 * Plays this object's particle system while it is closer to the camera than distance, and stops it
 * at or beyond that distance.
 */
using System;
using UnityEngine;

[Serializable]
public class DisableParticleDistance : MonoBehaviour
{
	public Transform relativeCamera;

	public float distance;

	private bool play;

	public void Start()
	{
	}

	public void Update()
	{
		if (this.relativeCamera == null)
		{
			// The camera is looked up by tag only while no camera has been assigned.
			this.relativeCamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
		}
		float distanceToCamera = Vector3.Distance(this.transform.position, this.relativeCamera.position);
		if (!(distanceToCamera >= this.distance))
		{
			// The play flag makes Play run only when the camera comes into range, not on every
			// frame.
			if (!this.play)
			{
				this.particleSystem.Play();
				this.play = true;
			}
		}
		else
		{
			// With a distance of 0 this branch runs on every frame, so the particles never play.
			this.particleSystem.Stop();
			this.play = false;
		}
	}
}
