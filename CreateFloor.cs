/*
 * Builds a grid of floor tiles from a template object, then destroys the template. Tiles are
 * centred on the origin. Tiles listed in water are lowered by one tile width and get a water
 * prefab at their original height. Walls are added on each side that faces a dry neighbour. Every
 * tile and wall goes through DisplaceVertices, which adds gentle hills computed from world
 * coordinates.
 */
using System;
using UnityEngine;

[Serializable]
public class CreateFloor : MonoBehaviour
{
	/// <summary>
	/// Grid size as columns (x) by rows (y); it is cast to int for the array size.
	/// </summary>
	public Vector2 duplicates = new Vector2(5f, 10f);

	/// <summary>
	/// Grid cells, given as (column, row), that become sunken water tiles; each must lie inside
	/// duplicates.
	/// </summary>
	public Vector2[] water;

	public bool[,] hasWater;

	public Transform waterPrefab;

	public void Start()
	{
		MeshFilter meshFilter = base.GetComponent<MeshFilter>();
		// The tile's size comes from its mesh bounds, and the width is reused as the sink depth
		// and the wall size.
		float tileWidth = meshFilter.mesh.bounds.extents.x * 2f;
		Vector2 tileSize = new Vector2(tileWidth, meshFilter.mesh.bounds.extents.z * 2f);
		this.hasWater = new bool[(int)this.duplicates.x, (int)this.duplicates.y];
		foreach (Vector2 waterTile in this.water)
		{
			this.hasWater[(int)waterTile.x, (int)waterTile.y] = true;
		}
		for (int i = 0; i < this.duplicates.y; i++)
		{
			for (int j = 0; j < this.duplicates.x; j++)
			{
				// Example: with 5 columns, j runs from 0 to 4, so x runs from -2.5 to 1.5 tile
				// widths.
				GameObject tile = (GameObject)UnityEngine.Object.Instantiate(base.gameObject, new Vector3(j * tileSize.x - this.duplicates.x * 0.5f * tileSize.x, 0f, i * tileSize.y - this.duplicates.y * 0.5f * tileSize.y), Quaternion.identity);
				// Removing the script from the clone stops that copy from running Start and
				// building a grid of its own.
				UnityEngine.Object.DestroyImmediate(tile.GetComponent<CreateFloor>());
				tile.transform.parent = base.transform.parent;
				if (this.hasWater[j, i])
				{
					Transform waterInstance = (Transform)UnityEngine.Object.Instantiate(this.waterPrefab, tile.transform.position, tile.transform.rotation);
					waterInstance.parent = base.transform.parent;
					Vector3 position = tile.transform.position;
					// The tile is lowered before the walls are cloned, so each wall starts at the
					// sunken height.
					position.y -= tileWidth;
					tile.transform.position = position;
					// A north wall is added when the next row exists and is dry; the row bound
					// check also keeps the index inside the array.
					if (i < this.duplicates.y - 1f && !this.hasWater[j, i + 1])
					{
						GameObject northWall = (GameObject)UnityEngine.Object.Instantiate(tile, tile.transform.position, tile.transform.rotation);
						northWall.transform.Rotate(-90f, 0f, 0f);
						// After the rotation, the wall is raised half a width and moved half a
						// width toward the neighbour, so it spans the drop along the shared edge.
						northWall.transform.position = northWall.transform.position + new Vector3(0f, tileWidth * 0.5f, tileWidth * 0.5f);
						this.DisplaceVertices(northWall);
						northWall.transform.parent = base.transform.parent;
					}
					if (i > 0 && !this.hasWater[j, i - 1])
					{
						GameObject southWall = (GameObject)UnityEngine.Object.Instantiate(tile, tile.transform.position, tile.transform.rotation);
						southWall.transform.Rotate(90f, 0f, 0f);
						southWall.transform.position = southWall.transform.position + new Vector3(0f, tileWidth * 0.5f, -tileWidth * 0.5f);
						this.DisplaceVertices(southWall);
						southWall.transform.parent = base.transform.parent;
					}
					if (j > 0 && !this.hasWater[j - 1, i])
					{
						GameObject westWall = (GameObject)UnityEngine.Object.Instantiate(tile, tile.transform.position, tile.transform.rotation);
						westWall.transform.Rotate(90f, 90f, 0f);
						westWall.transform.position = westWall.transform.position + new Vector3(-tileWidth * 0.5f, tileWidth * 0.5f, 0f);
						this.DisplaceVertices(westWall);
						westWall.transform.parent = base.transform.parent;
					}
					if (j < this.duplicates.x - 1f && !this.hasWater[j + 1, i])
					{
						GameObject eastWall = (GameObject)UnityEngine.Object.Instantiate(tile, tile.transform.position, tile.transform.rotation);
						eastWall.transform.Rotate(90f, -90f, 0f);
						eastWall.transform.position = eastWall.transform.position + new Vector3(tileWidth * 0.5f, tileWidth * 0.5f, 0f);
						this.DisplaceVertices(eastWall);
						eastWall.transform.parent = base.transform.parent;
					}
				}
				this.DisplaceVertices(tile);
			}
		}
		// Only the generated copies remain; the template itself is removed.
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Offsets each vertex vertically by a sum of cosines of its world x and z. The offset depends
	/// only on world position, so tiles and walls that meet at an edge get the same height there.
	/// Example: at world (0, 0) the terms add up to 0.2 + 0.2 + 0.3 + 0.3 - 0.5 = 0.5. Normals,
	/// bounds and the collider are then rebuilt from the new vertices.
	/// </summary>
	public void DisplaceVertices(GameObject plane)
	{
		MeshFilter meshFilter = (MeshFilter)plane.GetComponent(typeof(MeshFilter));
		Vector3[] vertices = meshFilter.mesh.vertices;
		Matrix4x4 localToWorldMatrix = plane.transform.localToWorldMatrix;
		Matrix4x4 worldToLocalMatrix = plane.transform.worldToLocalMatrix;
		for (int i = 0; i < vertices.Length; i++)
		{
			Vector3 worldVertex = localToWorldMatrix.MultiplyPoint3x4(vertices[i]);
			worldVertex.y += Mathf.Cos(worldVertex.x * 0.04f) * 0.2f;
			worldVertex.y += Mathf.Cos(worldVertex.x * 0.02f) * 0.2f;
			worldVertex.y += Mathf.Cos(worldVertex.z * 0.02f) * 0.3f;
			worldVertex.y += Mathf.Cos(worldVertex.z * 0.03f) * 0.3f;
			worldVertex.y -= Mathf.Cos(worldVertex.z * 0.001f) * 0.5f;
			vertices[i] = worldToLocalMatrix.MultiplyPoint3x4(worldVertex);
		}
		meshFilter.mesh.vertices = vertices;
		meshFilter.mesh.RecalculateNormals();
		meshFilter.mesh.RecalculateBounds();
		MeshCollider meshCollider = plane.GetComponent<MeshCollider>();
		meshCollider.sharedMesh = meshFilter.mesh;
	}

	public void Update()
	{
	}
}
