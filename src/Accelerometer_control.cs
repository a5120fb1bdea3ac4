/*
 * Turns device tilt into a 2D direction measured from a calibrated neutral pose. Update smooths
 * Input.acceleration, subtracts the raw x and y saved by Recalibrate, and caps the result at
 * length 1 for GetDirection.
 */
using System;
using UnityEngine;

[Serializable]
public class Accelerometer_control : MonoBehaviour
{
	public bool debugInfo ;
	private Vector3 dir_out ;
	private Vector3 startDir ;
	private float AccelerometerUpdateInterval = 1.0f / 60.0f;
	private float LowPassKernelWidthInSeconds = 1f;
	private float LowPassFilterFactor ;
	private Vector3 lowPassValue = Vector3.zero;

	public Accelerometer_control (){
	// 1/60 divided by 1 gives about 0.0167, so each frame moves the smoothed value under 2% toward
	// the raw reading, whatever the frame time.
	LowPassFilterFactor = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;
}

	public virtual void  Start (){
	lowPassValue = Input.acceleration;
	Recalibrate();
}

	public virtual void  Update (){
	dir_out = Vector3.zero;
	Vector3 acc = LowPassFilterAccelerometer();
	dir_out.y = acc.y - startDir.y;
	dir_out.x = acc.x - startDir.x;
	// For example, (0.9, 0.9) has a squared length of 1.62 and becomes about (0.707, 0.707);
	// shorter vectors pass unchanged.
	if (dir_out.sqrMagnitude > 1)
		dir_out.Normalize();
}

	public virtual Vector3 GetDirection (){
	return dir_out;
}

	public virtual void  Recalibrate (){
	startDir.y = Input.acceleration.y;
	startDir.x = Input.acceleration.x;
}

	public virtual void  OnGUI (){
	if (debugInfo)
	{
		GUI.Label(new Rect(0, 0, 250, 25), "Acceleration: " + Input.acceleration);
		GUI.Label(new Rect(0, 20, 250, 25), "Dir out: " + dir_out);
		GUI.Label(new Rect(0, 40, 250, 25), "Start dir: " + startDir);
	}
}

	public virtual Vector3 LowPassFilterAccelerometer (){
	lowPassValue = Vector3.Lerp(lowPassValue, Input.acceleration, LowPassFilterFactor);
	return lowPassValue;
}
}
