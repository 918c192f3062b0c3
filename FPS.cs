/*
 * Shows the average frame rate on this object's GUIText once per updateInterval seconds and caps
 * the target frame rate at 60.
 */
using System;
using UnityEngine;

[Serializable]
public class FPS : MonoBehaviour
{
	public float updateInterval;

	private float accum;

	private int frames;

	private float timeleft;

	public FPS()
	{
		this.updateInterval = 0.5f;
	}

	public void Start()
	{
		if (!this.GetComponent<GUIText>())
		{
			print("FramesPerSecond needs a GUIText component!");
			// Without a GUIText the component disables itself, so Update never runs.
			base.enabled = false;
		}
		else
		{
			Debug.Log("FPS called");
			Application.targetFrameRate = 60;
			this.timeleft = this.updateInterval;
		}
	}

	public void Update()
	{
		this.timeleft -= Time.deltaTime;
		// Each frame adds its instantaneous rate scaled by timeScale. Example: 30 frames of 1/60 s
		// at timeScale 1 add up to 1800, and 1800 / 30 displays 60.
		this.accum += Time.timeScale / Time.deltaTime;
		this.frames++;
		if (!(this.timeleft > 0f))
		{
			this.GetComponent<GUIText>().text = "FPS = " + (this.accum / this.frames).ToString("f2");
			this.timeleft = this.updateInterval;
			this.accum = 0f;
			this.frames = 0;
		}
	}
}
