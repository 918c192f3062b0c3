/*
 * Switches the scene's fog and ambient light between two preset states, depending on whether this
 * object (normally the camera) is below a water surface. Each frame Update tests every water
 * object's collider: the object counts as underwater when its x and z lie strictly inside the
 * collider bounds and an upward ray from it hits that collider. IsUnderwater exposes the result to
 * other scripts. RenderSettings is written only when the underwater flag asks for a refresh.
 */
using System;
using UnityEngine;

/// <summary>
/// A preset of fog colour, ambient light and fog distances, copied into RenderSettings as a whole.
/// </summary>
[Serializable]
public class CameraFogState
{
	public Color fogcolor;

	public Color ambientLight;

	public float fogStartDistance;

	public float fogEndDistance;
}

[Serializable]
public class CameraWaterFog : MonoBehaviour
{
	public GameObject[] waterObjects;

	public CameraFogState outSideState;

	public CameraFogState underwaterState;

	/// <summary>
	/// Result of the most recent Update; it stays false until the first Update runs.
	/// </summary>
	private bool underwater;

	private bool underwater_NeedsUpdate;

	public bool IsUnderwater()
	{
		return this.underwater;
	}

	public void Start()
	{
		// Forces the first Update to apply a preset even when the camera starts out of the water.
		this.underwater_NeedsUpdate = true;
	}

	public void Update()
	{
		if (this.waterObjects.Length == 0)
		{
			// Runs again on every frame for as long as no object tagged "Water" exists.
			this.waterObjects = GameObject.FindGameObjectsWithTag("Water");
		}
		bool wasUnderwater = this.underwater;
		this.underwater = false;
		Ray ray = default(Ray);
		foreach (GameObject waterObject in this.waterObjects)
		{
			if (this.transform.position.x < waterObject.collider.bounds.max.x && this.transform.position.x > waterObject.collider.bounds.min.x && this.transform.position.z < waterObject.collider.bounds.max.z && this.transform.position.z > waterObject.collider.bounds.min.z)
			{
				ray = new Ray(this.transform.position, Vector3.up);
				RaycastHit raycastHit = default(RaycastHit);
				// Collider.Raycast tests only this one collider, so a hit means this water's
				// surface lies above the object.
				if (waterObject.collider.Raycast(ray, out raycastHit, float.PositiveInfinity))
				{
					this.underwater = true;
					// This is set on every frame spent underwater, so the underwater preset is
					// reapplied on each of those frames.
					this.underwater_NeedsUpdate = true;
				}
			}
		}
		if (wasUnderwater && !this.underwater)
		{
			// Leaving the water needs one refresh, because the loop above only raises the flag for
			// underwater frames.
			this.underwater_NeedsUpdate = true;
		}
		if (this.underwater_NeedsUpdate)
		{
			if (this.underwater)
			{
				RenderSettings.ambientLight = this.underwaterState.ambientLight;
				RenderSettings.fogColor = this.underwaterState.fogcolor;
				RenderSettings.fogStartDistance = this.underwaterState.fogStartDistance;
				RenderSettings.fogEndDistance = this.underwaterState.fogEndDistance;
			}
			else
			{
				RenderSettings.ambientLight = this.outSideState.ambientLight;
				RenderSettings.fogColor = this.outSideState.fogcolor;
				RenderSettings.fogStartDistance = this.outSideState.fogStartDistance;
				RenderSettings.fogEndDistance = this.outSideState.fogEndDistance;
			}
			this.underwater_NeedsUpdate = false;
		}
	}
}
