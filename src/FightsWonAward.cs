/// <summary>
/// Sums fightsWon over every avatar in the current profile and unlocks when the total reaches goal.
/// </summary>
public class FightsWonAward : Award
{
	public int goal;
	
	public override bool unlocked
	{
		get
		{
			PlayerProfile profile = PlayerProfileController.get.currentProfile;
			
			int total = 0;
			foreach (GlatorianAvatarInfo avatar in profile.avatars)
			{
				total += avatar.fightsWon;
			}
			return total >= goal;
		}
	}
}
