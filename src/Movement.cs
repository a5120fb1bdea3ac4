using System;
using UnityEngine;

/// <summary>
/// One movement of a SimpleAnimator: a translation or rotation along direction at speed, for cycleTime
/// seconds, repeated cycles times.
/// </summary>
[Serializable]
public class Movement
{
	public Vector3 direction;
	public float speed;
	public bool isRotation;
	public int cycles;
	public float cycleTime;
	[HideInInspector]
	public float endTime;
}
