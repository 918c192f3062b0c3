/*
 * Each frame copies the vertex positions of another mesh into this object's mesh and gives the
 * updated mesh to its MeshCollider.
 */
using System;
using UnityEngine;

[Serializable]
public class CopyMesh : MonoBehaviour
{
	public MeshFilter otherMesh;

	private Mesh thisMesh;

	public void Start()
	{
		this.thisMesh = ((MeshFilter)base.GetComponent(typeof(MeshFilter))).mesh;
	}

	public void Update()
	{
		this.thisMesh.vertices = this.otherMesh.mesh.vertices;
		MeshCollider meshCollider = base.GetComponent<MeshCollider>();
		// Assigning sharedMesh again each frame makes the collider rebuild from the new vertex
		// positions.
		meshCollider.sharedMesh = this.thisMesh;
	}
}
