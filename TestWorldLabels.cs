/*
 * Runs a short tutorial with labels. Once the sword has a parent, its label is removed and a hint
 * is added above the warrior. The hint is removed once more than warriorLabelDurationAfterClick
 * seconds have passed since the first left click.
 */
using System;
using UnityEngine;

[Serializable]
public class TestWorldLabels : MonoBehaviour
{
	public Transform sword;

	public Transform warrior;

	public Transform relativeCamera;

	private bool warriorHasLabel;

	private LabelTransform warriorLabel;

	/// <summary>
	/// Static, so every instance shares the same duration.
	/// </summary>
	[NonSerialized]
	public static float warriorLabelDurationAfterClick = 2f;

	private float leftClickTime;

	private bool performedFirstClick;

	public void Start()
	{
	}

	public void Update()
	{
		if (this.sword.parent != null)
		{
			LabelTransform labelTransform = (LabelTransform)this.sword.GetComponent(typeof(LabelTransform));
			if (labelTransform != null)
			{
				UnityEngine.Object.Destroy(labelTransform);
			}
			// The warrior's label is added only once, on the first frame the sword has a parent.
			if (!this.warriorHasLabel)
			{
				this.warriorLabel = (LabelTransform)this.warrior.gameObject.AddComponent(typeof(LabelTransform));
				this.warriorLabel.text = "Click and hold left mouse button to perform a continuous attack.";
				this.warriorLabel.offsetWorld = new Vector3(0f, 1.8f, 0f);
				this.warriorLabel.relativeCamera = this.relativeCamera;
				// Shifts the 300-pixel label box left by half its width, centring it over the
				// warrior.
				this.warriorLabel.offsetScreen.x = -150f;
				this.warriorHasLabel = true;
			}
			else
			{
				if (Input.GetMouseButtonDown(0) && !this.performedFirstClick)
				{
					// Only the first click starts the timer; later clicks do not reset it.
					this.leftClickTime = Time.time;
					this.performedFirstClick = true;
				}
				if (this.performedFirstClick && !(Time.time <= this.leftClickTime + TestWorldLabels.warriorLabelDurationAfterClick) && this.warriorLabel != null)
				{
					UnityEngine.Object.Destroy(this.warriorLabel);
				}
			}
		}
	}
}
