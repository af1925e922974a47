/*
	Handles physics and collisions for the thornax ball, including passing and catching.
	
*/

using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(SphereCollider))]
public class SpikeThornax : MonoBehaviour
{
	//Modifier to counter gravity. This means that the ball will partially bounce rather than always hitting the ground and sliding around.
	//The lower the modifier, the higher the ball will bounce
	public float gravityModifier = 0.75f;
	
	private bool caught;
	
	private bool first = true;
	
	/// <summary>
	/// The first collision decides the outcome: a catch by a player, then a goal hit, else a
	/// bounce; the caught flag stops a second handler running before Destroy takes effect.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
		Puppet puppet = collision.gameObject.GetComponent(typeof(Puppet)) as Puppet;
		if (puppet && !caught)
		{
			SpikeGlatorian player = puppet.agent as SpikeGlatorian;
			if (player)
			{
				// Handing the ball to the catcher and clearing the pass target ends the pass in
				// progress.
				SpikeController.get.ballHolder = player;
				SpikeController.get.passTarget = null;
				caught = true;
				Destroy(gameObject);
				return;
			}
		}
		if(collision.gameObject.layer == Globals.SpikeGoalLayer && !caught)
		{
			caught = true;
			SpikeController.get.ScoreGoal(collision.transform);
			Destroy(gameObject);
			return;
		}
		
		//Increase gravity (reset the modifier) if the player is fumbling around with it
		//This is done to simulate "rolling around"
		if(first)
		{
			first = false;
			gameObject.active = false;	
			gameObject.active = true;
			gravityModifier = 1;
			SpikeController.get.passTarget = null;
		}
		
		// Above 1 unit per second the ball bounces off in a random direction biased along the
		// contact normal at the same speed; slower, it is put to sleep.
		if(rigidbody.velocity.sqrMagnitude > 1)
			rigidbody.velocity = (Random.onUnitSphere + collision.contacts[0].normal).normalized * rigidbody.velocity.magnitude;
		else
		{
			rigidbody.Sleep();
		}
	}
	
	void Update()
	{
		//Clamp the ball so it never goes too high
		//We don't use SetPosition here because we don't want to clamp y
		if(transform.position.y > 2)
			transform.position = new Vector3(transform.position.x, 2, transform.position.z);
	}
	
	void FixedUpdate()
	{
		//Modify gravity to be "heavier"
		if(!rigidbody.IsSleeping())
			rigidbody.AddForce(transform.TransformDirection(-Physics.gravity * (1 - gravityModifier)));
	}
	
	public static void DrawGizmo(Vector3 position)
	{
		GizmoUtilities.DrawWireSphere(position, 0.5f, Color.white);
	}
	
	void OnDrawGizmos()
	{
		DrawGizmo(transform.position);
	}
}
