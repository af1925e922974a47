using UnityEngine;

/// <summary>
/// The visible model of an agent, with its collider, renderer, animations and locators.
/// </summary>
public class Puppet : MonoBehaviour
{
	/// <summary>
	/// The agent that owns this puppet.
	/// </summary>
	public Agent agent;

	public Vector3 position
	{
		get { return transform.position; }
	}
}
