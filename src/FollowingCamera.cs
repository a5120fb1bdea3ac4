/*
 * Keeps the camera at the offset from the target that it had at start. Each frame it eases toward
 * that spot with SmoothDamp, taking roughly smoothTime seconds, and keeps velocity between frames.
 */
using UnityEngine;
using System;

[Serializable]
public class FollowingCamera : MonoBehaviour
{
	public Transform target;

	public float smoothTime;

	private Vector3 velocity;

	private Vector3 offset;

	public FollowingCamera()
	{
		smoothTime = 0.3f;
		velocity = Vector3.zero;
	}

	public virtual void  Start()
	{
		offset = transform.position - target.position;
	}

	public virtual void  Update()
	{
		Vector3 goal = target.position + offset;
		transform.position = Vector3.SmoothDamp(transform.position, goal, ref velocity, smoothTime);
	}
}
