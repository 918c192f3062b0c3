/*
 * Orbits a camera around a target character each LateUpdate using mouse input for angle, height
 * and zoom, eases its aim toward the character's animated body position, and pulls it in front of
 * colliders that block the view.
 */
using UnityEngine;
using System;

[Serializable]

public class CharacterCamera : MonoBehaviour {
	
	public Transform character;
	
	public static float buffer = 1f;
	
public Vector3 lookAtOffset = new Vector3(0, 1, 0);

public float currentDistance = 2;

float velocityDistance;

float targetDistance;

public float height = 2;

float heightVelocity;

float angle;

public float mouseSensitivity = 2;


Vector3 smoothLookAtCenter;

Vector3 smoothLookAtCenterTarget;

Vector3 smoothLookAtCenterVelocity;

	public virtual void Start () {
		targetDistance = currentDistance;
	}
	
	public virtual void LateUpdate () {
		// Wraps the orbit angle into -180..180.
		angle = Mathf.DeltaAngle(0, angle);
		
		// Squaring the axis while keeping its sign makes small movements finer: 0.5 gives 0.25.
		height -= Input.GetAxis("Mouse Y") * Input.GetAxis("Mouse Y") * Mathf.Sign(Input.GetAxis("Mouse Y")) * mouseSensitivity * 0.05f;
	
		
		float minHeight = -5;
		
		float maxHeight = 12;
		
		// Past a buffer inside the -5..12 range, height eases back before the hard clamp.
		if (height < minHeight + buffer)
			height = Mathf.SmoothDamp(height, minHeight + buffer, ref heightVelocity, 0.1f);
		
		targetDistance -= Input.GetAxis("Mouse ScrollWheel") * mouseSensitivity;
		
		targetDistance = Mathf.Clamp(targetDistance, 3f, 10);
			
		currentDistance = Mathf.SmoothDamp(currentDistance, targetDistance, ref velocityDistance, 0.2f);
		
		if (height > maxHeight - buffer)
			height = Mathf.SmoothDamp(height, maxHeight - buffer, ref heightVelocity, 0.1f);
		
		height = Mathf.Clamp(height, minHeight, maxHeight);
		
		// Rising shortens the orbit radius: distance 4 at height 5 gives 3, never below 0.1.
		float adjustedDistance = Mathf.Max(0.1f, currentDistance - height * 0.2f);
		
		transform.position = character.position + new Vector3(adjustedDistance * Mathf.Cos(angle * Mathf.Deg2Rad), height, adjustedDistance * Mathf.Sin(angle * Mathf.Deg2Rad));
		
		Vector3 lookAtCenter = character.TransformPoint(lookAtOffset);
	
		
		// Offset from the character origin to its animated body position, smoothed so the aim
		// follows the body gently.
		smoothLookAtCenterTarget = ((Animator)character.GetComponent(typeof(Animator))).bodyPosition - (character.position);
		smoothLookAtCenter = Vector3.SmoothDamp(smoothLookAtCenter, smoothLookAtCenterTarget, ref smoothLookAtCenterVelocity, 0.3f);
		transform.LookAt(lookAtCenter + smoothLookAtCenter);
		
		// The angle is changed after positioning, so it takes effect on the next frame.
		angle -= Input.GetAxis("Mouse X") * Input.GetAxis("Mouse X") * Mathf.Sign(Input.GetAxis("Mouse X")) * mouseSensitivity;
		
		// Check if camera is being shielded by a collider
		RaycastHit hit = new RaycastHit();
		// A hit other than water or the character moves the camera to the hit point, then 0.1
		// toward its look target.
		if (Physics.Raycast(lookAtCenter, transform.position - lookAtCenter, out hit, Vector3.Distance(lookAtCenter, transform.position))) {
			if (hit.transform.tag != "Water" && hit.transform != character) {
				transform.position = hit.point;
				transform.position = transform.position + transform.forward * 0.1f;
			}
		}
	}
}
