/// <summary>
/// Unlocks only when a single avatar meets all four goals at once, using addedStats or full stats.
/// Goals are not combined across avatars.
/// </summary>
public class StatsAward : Award
{
	public bool onlyCountAddedStats;
	public int agilityGoal;
	public int strengthGoal;
	public int toughnessGoal;
	public int mindGoal;
	
	public override bool unlocked
	{
		get
		{
			PlayerProfile profile = PlayerProfileController.get.currentProfile;
			
			bool unlocked = false;
			foreach (GlatorianInfo avatar in profile.avatars)
			{
				GlatorianStats stats = onlyCountAddedStats ? avatar.addedStats : avatar.stats;
				if (stats.agility >= agilityGoal && stats.strength >= strengthGoal && stats.toughness >= toughnessGoal && stats.mind >= mindGoal) {
					unlocked = true;
					break;
				}
			}
			return unlocked;
		}
	}
}
