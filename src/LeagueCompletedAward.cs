/// <summary>
/// Unlocks if any avatar has completed the fight game or has a bestFightOpponent whose league
/// compares greater than the configured league.
/// </summary>
public class LeagueCompletedAward : Award
{
	public GlatorianLeague.ID league;

	public override bool unlocked
	{
		get
		{
			PlayerProfile profile = PlayerProfileController.get.currentProfile;
			
			bool unlocked = false;
			foreach (GlatorianAvatarInfo avatar in profile.avatars)
			{
				if (avatar.fightGameCompleted || avatar.bestFightOpponent.league > league) {
					unlocked = true;
					break;
				}
			}
			return unlocked;
		}
	}
}
