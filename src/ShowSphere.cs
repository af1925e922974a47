/// <summary>
/// Gives the sphere the camera keeps in view.
/// </summary>
public delegate Sphere ShowSphere();
