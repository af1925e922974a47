using UnityEngine;

/// <summary>
/// A character the player can talk with. Its lines are Local.STR keys shown one after another.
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

	/// <summary>
	/// Keys of the lines in Local.STR; with none, the agent says "NPC_" + its name.
	/// </summary>
	public string[] lines = new string[0];

	private int line;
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
	/// Opens the talk, unless one is already open.
	/// </summary>
	public void Talk(Player player)
	{
		if (isTalking) {
			return;
		}
		talking = this;
		line = 0;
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
		string text = lines.Length > 0 ? Local.STR[lines[Mathf.Min(line, lines.Length - 1)]] : Local.STR["NPC_" + name];

		GUILayout.BeginArea(CameraController.get.screenRect);
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical(GUI.skin.window);
		GUILayout.Label(name);
		GUILayout.Label(text);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// A closing block fades out with its last line and takes no more clicks.
		if (GUIUtilities.Button(Local.STR["OK"]) && block == talkBlock) {
			line++;
			if (line >= lines.Length) {
				EndTalk();
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}

	void OnDestroy()
	{
		if (talking == this) {
			talking = null;
		}
	}
}
