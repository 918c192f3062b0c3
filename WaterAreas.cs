/*
 * Holds a list of axis-aligned bounds set in the inspector; the component itself has no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class WaterArea
{
	public Bounds bounds;
}

[Serializable]
public class WaterAreas : MonoBehaviour
{
	public WaterArea[] areas;

	public void Start()
	{
	}

	public void Update()
	{
	}
}
