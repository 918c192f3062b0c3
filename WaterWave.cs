/*
 * Animates small waves on this mesh while the camera is within distance. Each physics step it
 * starts again from the original vertices, adds a time-based sum of cosines to their world
 * heights, and rebuilds normals and bounds.
 */
using System;
using UnityEngine;

[Serializable]
public class WaterWave : MonoBehaviour
{
	private Mesh mesh;

	private Vector3[] defaultVertices;

	private Transform relativeCamera;

	public float distance;

	public WaterWave()
	{
		this.distance = 40f;
	}

	public void Start()
	{
		this.mesh = ((MeshFilter)base.GetComponent(typeof(MeshFilter))).mesh;
		// A copy of the starting vertices, used as the base for each step so the offsets do not
		// build up.
		this.defaultVertices = (this.mesh.vertices.Clone() as Vector3[]);
	}

	public void FixedUpdate()
	{
		if (this.relativeCamera == null)
		{
			// The camera is looked up by tag only while none has been found.
			this.relativeCamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
		}
		float distanceToCamera = Vector3.Distance(this.transform.position, this.relativeCamera.position);
		if (!(distanceToCamera >= this.distance))
		{
			Matrix4x4 localToWorldMatrix = this.transform.localToWorldMatrix;
			Matrix4x4 worldToLocalMatrix = this.transform.worldToLocalMatrix;
			Vector3[] vertices = this.defaultVertices.Clone() as Vector3[];
			for (int i = 0; i < vertices.Length; i++)
			{
				Vector3 worldVertex = localToWorldMatrix.MultiplyPoint3x4(vertices[i]);
				// Because the offsets use world x and z, neighbouring water tiles line up at their
				// edges. Example: at time 0 and world (0, 0) the offset is 0.03 - 0.01 + 0.01 -
				// 0.01 = 0.02.
				worldVertex += new Vector3(0f, Mathf.Cos(worldVertex.x * 0.3f + Time.time * 3f) * 0.03f - Mathf.Cos(worldVertex.z * 1.5f + Time.time * 3f) * 0.01f + Mathf.Cos(worldVertex.x * 0.5f + Time.time * 5f) * 0.01f - Mathf.Cos(worldVertex.z * 0.6f + Time.time * 5f) * 0.01f, 0f);
				vertices[i] = worldToLocalMatrix.MultiplyPoint3x4(worldVertex);
			}
			this.mesh.vertices = vertices;
			this.mesh.RecalculateNormals();
			this.mesh.RecalculateBounds();
		}
	}
}
