/*
 * Mirrors this water object vertically while the camera's CameraWaterFog reports underwater, so
 * the surface can be seen from below. The underwater state is copied from the camera script, and
 * the scale changes only when that state changes.
 */
using System;
using UnityEngine;

[Serializable]
public class WaterFlipNormals : MonoBehaviour
{
	public CameraWaterFog cameraScript;

	public bool underwater;

	public bool underwater_NeedsUpdate;

	public void Start()
	{
	}

	public void Update()
	{
		if (this.cameraScript == null)
		{
			// Searched for on every frame until the tagged camera carries a CameraWaterFog.
			this.cameraScript = (CameraWaterFog)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(CameraWaterFog));
		}
		if (this.cameraScript != null)
		{
			if (this.cameraScript.IsUnderwater() && !this.underwater)
			{
				this.underwater = true;
				this.underwater_NeedsUpdate = true;
			}
			if (!this.cameraScript.IsUnderwater() && this.underwater)
			{
				this.underwater = false;
				this.underwater_NeedsUpdate = true;
			}
		}
		if (this.underwater_NeedsUpdate)
		{
			if (this.underwater)
			{
				Vector3 localScale = this.transform.localScale;
				// The y scale is set to exactly -1 or 1, so any other y scale set on the object is
				// replaced.
				localScale.y = -1f;
				this.transform.localScale = localScale;
				this.underwater_NeedsUpdate = false;
			}
			else
			{
				Vector3 localScale = this.transform.localScale;
				localScale.y = 1f;
				this.transform.localScale = localScale;
				this.underwater_NeedsUpdate = false;
			}
		}
	}
}
