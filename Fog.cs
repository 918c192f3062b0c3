/*
 * Each frame darkens and greys the particles that are within startFadeDistance of the camera, and
 * removes the ones whose brightness reaches zero.
 */
using System;
using UnityEngine;

[Serializable]
public class Fog : MonoBehaviour
{
	public Transform relativeCamera;

	public float startFadeDistance;

	public Fog()
	{
		this.startFadeDistance = 5f;
	}

	public void Start()
	{
	}

	public void Update()
	{
		ParticleSystem particleSystem = (ParticleSystem)base.GetComponent(typeof(ParticleSystem));
		// Only the first 1000 live particles are read and written back.
		ParticleSystem.Particle[] buffer = new ParticleSystem.Particle[1000];
		int count = particleSystem.GetParticles(buffer);
		for (int i = 0; i < count; i++)
		{
			ParticleSystem.Particle particle = buffer[i];
			float distanceToCamera = Vector3.Distance(particle.position, this.relativeCamera.position);
			if (!(distanceToCamera >= this.startFadeDistance))
			{
				// The red channel is scaled by distance over startFadeDistance, so at half the
				// fade distance red is halved before the division by 255.
				float brightness = Mathf.Lerp(0f, particle.color.r, distanceToCamera / this.startFadeDistance) / 255f;
				if (brightness == 0f)
				{
					// A lifetime of 0 removes the particle when the buffer is written back.
					particle.lifetime = 0f;
				}
				else
				{
					particle.color = new Color(brightness, brightness, brightness);
				}
			}
			buffer[i] = particle;
		}
		particleSystem.SetParticles(buffer, count);
	}
}
