using UnityEngine;

/// <summary>
/// Walks its object along the waypoints of its path-finding script at speed. A waypoint counts as
/// reached within waypointActivationDistance, when the line on to the next one is clear; the walk ends
/// within that distance of the last.
/// </summary>
public class PathFollowing : MonoBehaviour
{
	public AI_PathFinding pathFindingScript;
	public float waypointActivationDistance = 2f;
	public float speed = 3f;
	public bool inMove; // moved this frame

	public virtual void Update()
	{
		inMove = false;
		Vector3[] waypoints = pathFindingScript.waypoints;
		int next = 0;
		while (next < waypoints.Length - 1 && Vector3.Distance(transform.position, waypoints[next]) <= waypointActivationDistance && pathFindingScript.IsClear(transform.position, waypoints[next + 1]))
			next++;
		if (waypoints.Length == 0 || (next == waypoints.Length - 1 && Vector3.Distance(transform.position, waypoints[next]) <= waypointActivationDistance))
			return;
		Vector3 goal = waypoints[next];
		goal.y = transform.position.y;
		transform.LookAt(goal);
		transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, Vector3.Distance(transform.position, goal)));
		inMove = true;
	}

	public virtual void OnDisable()
	{
		inMove = false;
	}
}
