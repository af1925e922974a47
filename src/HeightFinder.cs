using UnityEngine;

/// <summary>
/// Finds the ground height of the scene; the ground is the colliders on this object and its
/// children.
/// </summary>
public class HeightFinder : MonoBehaviour
{
	private static HeightFinder instance;

	public static HeightFinder get
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(HeightFinder)) as HeightFinder;
				if (instance == null) {
					Debug.LogError(string.Format("No height finder found in scene {0}", Application.loadedLevelName));
				}
			}
			return instance;
		}
	}

	private HeightMesh mesh;

	public HeightMesh GetMesh()
	{
		if (mesh == null) {
			mesh = new HeightMesh(GetComponentsInChildren<Collider>());
		}
		return mesh;
	}
}
