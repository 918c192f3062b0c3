/*
 * Draws text as a GUI label at a world point projected through the camera, with an extra offset in
 * pixels.
 */
using System;
using UnityEngine;

[Serializable]
public class LabelTransform : MonoBehaviour
{
	public Transform relativeCamera;

	public Vector3 offsetWorld;

	public Vector2 offsetScreen;

	public string text;

	private Rect position;

	private Vector3 worldToViewportPoint;

	private Camera relativeCamComponent;

	public void Start()
	{
		// Start reads relativeCamera, so it must be assigned before the component starts.
		this.relativeCamComponent = (Camera)this.relativeCamera.GetComponent(typeof(Camera));
	}

	public void OnGUI()
	{
		this.worldToViewportPoint = this.relativeCamComponent.WorldToViewportPoint(this.transform.position + this.offsetWorld);
		this.position.x = this.worldToViewportPoint.x * Screen.width + this.offsetScreen.x;
		// Viewport y grows upward while GUI y grows downward. Example: viewport (0.5, 0.5) on an
		// 800x600 screen gives (400, 300) before the offset.
		this.position.y = (1f - this.worldToViewportPoint.y) * Screen.height + this.offsetScreen.y;
		// The label box is fixed at 300 pixels wide, which is why callers use an x offset of -150
		// to centre it.
		this.position.width = 300f;
		this.position.height = 100f;
		GUI.Label(this.position, this.text);
	}
}
