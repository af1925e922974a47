using UnityEngine;

/// <summary>
/// A developer menu; while it is open the mouse belongs to it.
/// </summary>
public class DebugMenu : MonoBehaviour
{
	private static DebugMenu instance;

	public static DebugMenu get { get { return instance; } }

	public static bool exist { get { return instance != null; } }

	public bool isOpen;

	void Awake()
	{
		instance = this;
	}
}
