/// <summary>
/// Unlocks once AwardController has recorded at least goal unlocked awards.
/// </summary>
public class AwardCountAward : Award
{
	public int goal;

	public override bool unlocked
	{
		get
		{
			return AwardController.get.unlockedAwards.Count >= goal;
		}
	}
}
