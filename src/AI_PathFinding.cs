using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the AI's way to target every frame: straight when nothing but the target lies on the line to
/// it, else by a breadth-first search on a square grid of cells round this object, a step between two
/// cells being open when the line between them is clear. The waypoints end at the target.
/// </summary>
public class AI_PathFinding : MonoBehaviour
{
	public Transform target;
	public float cellSize = 1f;
	public int searchRange = 10; // cells to each side
	public bool noPathFound;
	public Vector3[] waypoints;

	public virtual void Update()
	{
		if (!target)
			return;
		noPathFound = false;
		int side = searchRange * 2 + 1;
		int start = searchRange * side + searchRange;
		int[] cameFrom = new int[side * side]; // cell index + 1, 0 while unvisited
		cameFrom[start] = start + 1;
		Queue<int> open = new Queue<int>();
		open.Enqueue(start);
		while (open.Count > 0)
		{
			int cell = open.Dequeue();
			Vector3 position = CellPosition(cell);
			if (IsClear(position, target.position))
			{
				List<Vector3> path = new List<Vector3> { target.position };
				for (int step = cell; step != start; step = cameFrom[step] - 1)
					path.Insert(0, CellPosition(step));
				waypoints = path.ToArray();
				return;
			}
			int x = cell % side, z = cell / side;
			int[] next = { x + 1 < side ? cell + 1 : -1, x > 0 ? cell - 1 : -1, z + 1 < side ? cell + side : -1, z > 0 ? cell - side : -1 };
			foreach (int n in next)
			{
				if (n >= 0 && cameFrom[n] == 0 && !Physics.Linecast(position, CellPosition(n)))
				{
					cameFrom[n] = cell + 1;
					open.Enqueue(n);
				}
			}
		}
		noPathFound = true;
		waypoints = new Vector3[0];
	}

	public virtual Vector3 CellPosition(int cell)
	{
		int side = searchRange * 2 + 1;
		return transform.position + new Vector3((cell % side - searchRange) * cellSize, 0f, (cell / side - searchRange) * cellSize);
	}

	/// <summary>
	/// True when the line hits nothing, or the target first.
	/// </summary>
	public virtual bool IsClear(Vector3 from, Vector3 to)
	{
		RaycastHit hit;
		return !Physics.Linecast(from, to, out hit) || hit.transform == target;
	}
}
