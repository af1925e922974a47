using UnityEngine;

/// <summary>
/// Finds walkable ground and paths over it; the walkable area is the collider on this object.
/// </summary>
public class PathFinder : MonoBehaviour
{
	private static PathFinder instance;

	public static PathFinder get
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(PathFinder)) as PathFinder;
				if (instance == null) {
					Debug.LogError(string.Format("No path finder found in scene {0}", Application.loadedLevelName));
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// Width of a node of the walk grid.
	/// </summary>
	public float nodeSize = 0.5f;

	private PathMesh mesh;

	public PathMesh GetMesh()
	{
		if (mesh == null) {
			mesh = new PathMesh(collider, nodeSize);
		}
		return mesh;
	}
}
