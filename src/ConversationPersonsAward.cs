/// <summary>
/// Counts how many of six fixed NPC names have a nonzero NPC_Speak_ variable, and unlocks when that
/// count reaches goal.
/// </summary>
public class ConversationPersonsAward : Award
{
	static string[] NPC_NAMES = new [] { "Atakus", "Berix", "Metus", "Raanu", "Tarduk", "Zesk" };
	public int goal;
	
	public override bool unlocked
	{
		get
		{
			int convCount = 0;
			foreach (string npcName in NPC_NAMES) {
				if (InfoController.get.IsVariableSet("NPC_Speak_" + npcName)) {
					convCount++;
				}
			}
			
			return convCount >= goal;
		}
	}
}
