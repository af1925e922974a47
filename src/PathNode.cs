using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A walkable cell of a PathMesh.
/// </summary>
public class PathNode
{
	public Vector3 position;
	public List<PathNode> neighbours = new List<PathNode>();

	public PathNode(Vector3 position)
	{
		this.position = position;
	}
}
