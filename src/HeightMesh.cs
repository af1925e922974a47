using UnityEngine;

/// <summary>
/// The ground surfaces of a HeightFinder.
/// </summary>
public class HeightMesh
{
	private Collider[] surfaces;

	public HeightMesh(Collider[] surfaces)
	{
		this.surfaces = surfaces;
	}

	/// <summary>
	/// The nearest ground point the ray meets; false when it meets none.
	/// </summary>
	public bool GetPointFromRay(Ray ray, out Vector3 point)
	{
		point = Vector3.zero;
		float nearest = Mathf.Infinity;
		foreach (Collider surface in surfaces) {
			RaycastHit hit;
			if (surface.Raycast(ray, out hit, nearest) && hit.distance < nearest) {
				nearest = hit.distance;
				point = hit.point;
			}
		}
		return nearest < Mathf.Infinity;
	}
}
