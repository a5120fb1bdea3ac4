using UnityEngine;
using System;
using Object = UnityEngine.Object;

[Serializable]
public class FollowingCamera : MonoBehaviour
{
	public Transform target;

	public float smoothTime;

	private Vector3 velocity;

	private Vector3 initialPosition;

	public FollowingCamera()
	{
		smoothTime = 0.3f;
		velocity = Vector3.zero;
	}

	public virtual void  Start()
	{
		// The offset from the target is captured once, so the camera keeps the framing it starts
		// with.
		initialPosition = transform.position - target.position;
	}

	public virtual void  Update()
	{
		Vector3 vector = new Vector3(target.position.x + initialPosition.x, target.position.y + initialPosition.y, target.position.z + initialPosition.z);
		// velocity must persist between frames for SmoothDamp. The camera trails by roughly
		// smoothTime seconds.
		transform.position = Vector3.SmoothDamp(transform.position, vector, ref velocity, smoothTime);
	}
}
