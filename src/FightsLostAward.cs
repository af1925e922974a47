/// <summary>
/// Sums fightsLost over every avatar in the current profile and unlocks when the total reaches
/// goal.
/// </summary>
public class FightsLostAward : Award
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
				total += avatar.fightsLost;
			}
			return total >= goal;
		}
	}
}
