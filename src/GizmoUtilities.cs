/*
 * Draws gizmo spheres in the given colour, with its alpha replaced by the given one, and then puts
 * back the previous Gizmos.color so that later gizmo drawing keeps its own colour.
 */
using UnityEngine;

/// <summary>
/// Gizmo drawing with a colour and alpha.
/// </summary>
public static class GizmoUtilities
{
	public static void DrawSphere(Vector3 center, float radius, Color color, float alpha)
	{
		Color backup = Gizmos.color;
		Gizmos.color = new Color(color.r, color.g, color.b, alpha);
		Gizmos.DrawSphere(center, radius);
		Gizmos.color = backup;
	}

	public static void DrawWireSphere(Vector3 center, float radius, Color color)
	{
		// Uses the colour's own alpha.
		DrawWireSphere(center, radius, color, color.a);
	}

	public static void DrawWireSphere(Vector3 center, float radius, Color color, float alpha)
	{
		Color backup = Gizmos.color;
		Gizmos.color = new Color(color.r, color.g, color.b, alpha);
		Gizmos.DrawWireSphere(center, radius);
		Gizmos.color = backup;
	}
}
