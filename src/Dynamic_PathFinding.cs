/*
 * Turns an object toward a target and steers it around obstacles, driven by one PathFinding call
 * per frame. With a clear line to the target it faces the target. Otherwise it turns away from
 * anything ahead, turns back once the side ray is clear, and leaves the avoidance state after a
 * short grace period. The turn direction dir is ±1 and flips on a timer while obstacles persist.
 * It only rotates; the caller translates the object.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[Serializable]
public class Dynamic_PathFinding : MonoBehaviour
{

	public float timeToUncollideState;

	public float timeToDirectionChange;

	public float rotationSpeed;

	public float sensDistance;

	private bool inCollision;

	private bool frontCollision;

	private bool sideCollision;

	private bool noObstacles;

	private int dir;

	private float exTime;

	private float exMaxTime;

	private Vector3 startPatrolPosition;

	private float startSpeed;

	public Dynamic_PathFinding()
	{
		timeToUncollideState = 1f;
		timeToDirectionChange = 10f;
		rotationSpeed = 90f;
		sensDistance = 3f;
		this.dir = 1;
	}

	public virtual void  Start()
	{
		// Integer Random.Range excludes its maximum, so this yields -1 or 0, and 0 becomes 1,
		// leaving dir as ±1.
		dir = Random.Range(-1, 1);
		if (dir == 0)
		{
			dir = 1;
		}
		exMaxTime = Time.time + timeToDirectionChange;
	}

	public virtual void  PathFinding(GameObject target)
	{
		if (Physics.Linecast(transform.position, target.transform.position))
		{
			noObstacles = false;
			RaycastHit raycastHit;
			// The object faces the target only when it is not already avoiding, so the avoidance
			// turn is not undone every frame.
			if (!inCollision) transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
			if (Physics.Raycast(transform.position, transform.forward, out raycastHit, sensDistance))
			{
				frontCollision = true;
				inCollision = true;
				transform.Rotate(Vector3.up, dir * rotationSpeed * Time.deltaTime);
			}
			else
			{
				frontCollision = false;
			}
			if (!frontCollision && inCollision)
			{
				// Turning by dir moves the obstacle to the -dir side, so the side ray looks there.
				// While it hits, exTime is pushed forward by timeToUncollideState.
				if (Physics.Raycast(transform.position, - dir * transform.right, out raycastHit, sensDistance))
				{
					Debug.DrawRay(transform.position, transform.right, Color.red);
					sideCollision = true;
					exTime = Time.time + timeToUncollideState;
				}
				else
				{
					transform.Rotate(Vector3.up, - dir * rotationSpeed * Time.deltaTime);
					sideCollision = false;
					if (!sideCollision && Time.time > exTime)
					{
						inCollision = false;
					}
				}
			}
			Debug.DrawRay(transform.position, transform.forward, Color.green);
			Debug.DrawLine(transform.position, target.transform.position, Color.yellow);
		}
		else
		{
			transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
			noObstacles = true;
			Debug.DrawLine(transform.position, target.transform.position, Color.blue);
		}
		if (Time.time > exMaxTime && !noObstacles)
		{
			dir = -dir;
			// After the first flip at timeToDirectionChange, later flips wait twice that long (20
			// s with the default 10).
			exMaxTime = Time.time + timeToDirectionChange * 2f;
		}
	}
}
