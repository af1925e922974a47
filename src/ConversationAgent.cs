using UnityEngine;

/// <summary>
/// A character the player can talk with; it says its line, Local.STR["NPC_" + its name].
/// </summary>
public class ConversationAgent : Agent
{
	private static ConversationAgent talking;

	/// <summary>
	/// True while a talk is open.
	/// </summary>
	public static bool isTalking
	{
		get { return talking != null; }
	}

	private GUIController.GUIBlock talkBlock;

	public static ConversationAgent Find(string agentName)
	{
		foreach (ConversationAgent agent in FindObjectsOfType(typeof(ConversationAgent))) {
			if (agent.name == agentName) {
				return agent;
			}
		}
		return null;
	}

	/// <summary>
	/// Opens the talk.
	/// </summary>
	public void Talk(Player player)
	{
		talking = this;
		LookAt(player.position);
		PlayAnimation("Talk");
		talkBlock = GUIController.get.ShowBlock(DrawTalk, true);
	}

	void EndTalk()
	{
		GUIController.get.CloseBlock(talkBlock);
		talkBlock = null;
		talking = null;
		PlayAnimation("Idle");
	}

	void DrawTalk(GUIController.GUIBlock block)
	{
		GUILayout.BeginArea(CameraController.get.screenRect);
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical(GUI.skin.window);
		GUILayout.Label(name);
		GUILayout.Label(Local.STR["NPC_" + name]);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// A closing block fades out and takes no more clicks.
		if (GUIUtilities.Button(Local.STR["OK"]) && block == talkBlock) {
			EndTalk();
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}
}
