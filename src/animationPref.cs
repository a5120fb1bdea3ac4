/*
 * Settings for one sub-clip, where frames holds the first and last frame numbers.
 */
using UnityEngine;
using System;

[Serializable]
public class animationPref
{
	public string name;

	public Vector2 frames;

	public bool addLoopFrame;

	public float speed;

	public animationPref()
	{
		addLoopFrame = true;
		speed = 1f;
	}
}
