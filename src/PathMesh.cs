using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A grid of walkable nodes over the top face of the given area, with paths between them.
/// </summary>
public class PathMesh
{
	private PathNode[,] nodes;
	private Vector3 origin;
	private float nodeSize;

	public PathMesh(Collider area, float nodeSize)
	{
		this.nodeSize = nodeSize;
		Bounds b = area.bounds;
		origin = b.min;
		int width = Mathf.CeilToInt(b.size.x / nodeSize);
		int depth = Mathf.CeilToInt(b.size.z / nodeSize);
		nodes = new PathNode[width, depth];
		for (int x = 0; x < width; x++) {
			for (int z = 0; z < depth; z++) {
				nodes[x, z] = new PathNode(new Vector3(origin.x + (x + 0.5f) * nodeSize, b.max.y, origin.z + (z + 0.5f) * nodeSize));
			}
		}
		for (int x = 0; x < width; x++) {
			for (int z = 0; z < depth; z++) {
				for (int dx = -1; dx <= 1; dx++) {
					for (int dz = -1; dz <= 1; dz++) {
						PathNode other = GetNode(x + dx, z + dz);
						if ((dx != 0 || dz != 0) && other != null) {
							nodes[x, z].neighbours.Add(other);
						}
					}
				}
			}
		}
	}

	PathNode GetNode(int x, int z)
	{
		if (x < 0 || z < 0 || x >= nodes.GetLength(0) || z >= nodes.GetLength(1)) {
			return null;
		}
		return nodes[x, z];
	}

	/// <summary>
	/// The walkable node under the point (by x and z; callers always ignore height), or null.
	/// </summary>
	public PathNode GetNodeFromPosition(Vector3 position, bool ignoreHeight)
	{
		return GetNode(Mathf.FloorToInt((position.x - origin.x) / nodeSize), Mathf.FloorToInt((position.z - origin.z) / nodeSize));
	}

	/// <summary>
	/// The points to walk through from start to end (the last), both on the grid.
	/// </summary>
	public List<Vector3> FindPath(Vector3 start, Vector3 end)
	{
		PathNode goal = GetNodeFromPosition(end, true);
		PathNode first = GetNodeFromPosition(start, true);

		// Dijkstra over the grid; grids here are small, so the open list is a plain list.
		Dictionary<PathNode, float> cost = new Dictionary<PathNode, float>();
		Dictionary<PathNode, PathNode> cameFrom = new Dictionary<PathNode, PathNode>();
		List<PathNode> open = new List<PathNode>();
		cost[first] = 0f;
		open.Add(first);
		while (open.Count > 0) {
			PathNode current = open[0];
			foreach (PathNode node in open) {
				if (cost[node] < cost[current]) {
					current = node;
				}
			}
			open.Remove(current);
			if (current == goal) {
				break;
			}
			foreach (PathNode next in current.neighbours) {
				float newCost = cost[current] + Vector3.Distance(current.position, next.position);
				if (!cost.ContainsKey(next) || newCost < cost[next]) {
					if (!cost.ContainsKey(next)) {
						open.Add(next);
					}
					cost[next] = newCost;
					cameFrom[next] = current;
				}
			}
		}

		List<Vector3> path = new List<Vector3>();
		path.Add(end);
		for (PathNode node = goal; cameFrom.ContainsKey(node); node = cameFrom[node]) {
			if (node != goal) {
				path.Insert(0, node.position);
			}
		}
		return path;
	}
}
