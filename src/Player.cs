using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The character the player walks around the talk scene, talking to ConversationAgents.
/// </summary>
public class Player : Agent
{
	const string idleAnimation = "Idle";
	const string walkAnimation = "Walk";
	const float blendTime = 0.2f;

	private static Player instance;

	public static Player get
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(Player)) as Player;
				if (instance == null) {
					Debug.LogError(string.Format("No player found in scene {0}", Application.loadedLevelName));
				}
			}
			return instance;
		}
	}

	public float walkSpeed = 2f;

	/// <summary>
	/// How close the player walks up to someone before talking.
	/// </summary>
	public float talkDistance = 1.5f;

	private List<Vector3> path = new List<Vector3>();
	private ConversationAgent talkTarget;

	/// <summary>
	/// The player's puppet is on the player layer, so mouse clicks pass through it.
	/// </summary>
	public override void SpawnPuppet()
	{
		base.SpawnPuppet();
		puppet.gameObject.layer = Globals.PlayerLayer;
		PlayAnimation(idleAnimation);
	}

	/// <summary>
	/// Walks to the point along the walkable ground (callers never ask for immediate).
	/// </summary>
	public void MoveTo(Vector3 target, bool immediate)
	{
		talkTarget = null;
		Walk(target);
	}

	/// <summary>
	/// Walks up to the named ConversationAgent and talks with it (callers never ask for immediate).
	/// </summary>
	public void TalkTo(string agentName, bool immediate)
	{
		ConversationAgent agent = ConversationAgent.Find(agentName);
		talkTarget = agent;
		Vector3 away = position - agent.position;
		away.y = 0f;
		if (away.magnitude <= talkDistance) {
			StartTalk();
			return;
		}
		Walk(agent.position + away.normalized * talkDistance * 0.8f);
	}

	void Walk(Vector3 target)
	{
		path.Clear();
		path.AddRange(PathFinder.get.GetMesh().FindPath(position, target));
		BlendAnimation(walkAnimation, blendTime);
	}

	void StartTalk()
	{
		ConversationAgent agent = talkTarget;
		talkTarget = null;
		path.Clear();
		BlendAnimation(idleAnimation, blendTime);
		LookAt(agent.position);
		InfoController.get.SetVariable("NPC_Speak_" + agent.name);
		agent.Talk(this);
	}

	protected override void Update()
	{
		base.Update();

		if (path.Count > 0) {
			Vector3 next = path[0];
			Vector3 toNext = next - position;
			float step = walkSpeed * Time.deltaTime;
			LookAt(next);
			if (toNext.magnitude <= step) {
				position = next;
				path.RemoveAt(0);
				if (path.Count == 0) {
					if (talkTarget) {
						StartTalk();
					} else {
						BlendAnimation(idleAnimation, blendTime);
					}
				}
			} else {
				position += toNext.normalized * step;
			}
		}
	}
}
