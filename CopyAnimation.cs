/*
 * Makes a bone copy the animation of a bone with the same path under the root's "Bip01". Start
 * builds the path by walking up from this transform to the first ancestor named "Bip01" and finds
 * the pair with it. LateUpdate then applies the pair's change from its own starting pose on top of
 * this bone's starting pose.
 */
using System;
using UnityEngine;

[Serializable]
public class CopyAnimation : MonoBehaviour
{
	private Transform pair;

	private Vector3 defaultLocalPosition;

	private Quaternion defaultLocalRotation;

	private Vector3 defaultLocalScale;

	private Vector3 pairDefaultLocalPosition;

	private Quaternion pairDefaultLocalRotation;

	private Vector3 pairDefaultLocalScale;

	public void Start()
	{
		this.defaultLocalPosition = base.transform.localPosition;
		this.defaultLocalRotation = base.transform.localRotation;
		this.defaultLocalScale = base.transform.localScale;
		string bonePath = string.Empty;
		Transform current = this.transform;
		while (true)
		{
			// Names are prepended, so climbing from Hand via Arm to Bip01 gives "Bip01/Arm/Hand".
			bonePath = current.name + bonePath;
			if (current.name == "Bip01")
			{
				break;
			}
			bonePath = "/" + bonePath;
			current = current.parent;
		}
		this.pair = base.transform.root.Find(bonePath);
		if (this.pair == null)
		{
			UnityEngine.Debug.Log("The bone object " + this.transform.name + " couldn't find its pair with the CopyAnimation.js script.");
			// Without a pair the component removes itself, and the null check in LateUpdate covers
			// the frame before removal.
			UnityEngine.Object.Destroy(this);
			return;
		}
		this.pairDefaultLocalPosition = this.pair.localPosition;
		this.pairDefaultLocalRotation = this.pair.localRotation;
		this.pairDefaultLocalScale = this.pair.localScale;
	}

	/// <summary>
	/// LateUpdate runs after the animation has posed the pair for this frame.
	/// </summary>
	public void LateUpdate()
	{
		if (this.pair == null)
		{
			return;
		}
		// Example: if the pair has moved 0.1 along x from its start, this bone moves 0.1 along x
		// from its own start.
		base.transform.localPosition = this.defaultLocalPosition + (this.pair.localPosition - this.pairDefaultLocalPosition);
		// The pair's rotation relative to its start is composed onto this bone's starting
		// rotation.
		base.transform.localRotation = this.defaultLocalRotation * (Quaternion.Inverse(this.pairDefaultLocalRotation) * this.pair.localRotation);
		base.transform.localScale = this.defaultLocalScale + (this.pair.localScale - this.pairDefaultLocalScale);
	}
}
