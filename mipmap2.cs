/*
 * Sets the mip-map bias of each material's main texture and of its "_BumpMap" texture. A negative
 * value such as the default -0.5 makes sampling pick more detailed mip levels.
 */
using System;
using UnityEngine;

[Serializable]
public class mipmap2 : MonoBehaviour
{
	public float mipmap = -0.5f;

	public void Start()
	{
		for (int i = 0; i < base.renderer.sharedMaterials.Length; i++)
		{
			// The bias is set on the texture assets, so it applies wherever those textures are
			// used.
			base.renderer.sharedMaterials[i].mainTexture.mipMapBias = this.mipmap;
			Texture texture = base.renderer.sharedMaterials[i].GetTexture("_BumpMap");
			if (texture != null)
			{
				texture.mipMapBias = this.mipmap;
			}
			// The bump texture is assigned back even when it is null.
			base.renderer.sharedMaterials[i].SetTexture("_BumpMap", texture);
		}
	}
}
