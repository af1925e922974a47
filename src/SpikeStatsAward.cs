/*
 * Compares the profile's lowestSpikeWonOpponentScore with goal. EQUAL_TO_OR_HIGHER needs at least
 * goal, and LOWER_THAN needs a value strictly below it.
 */
using System;

public class SpikeStatsAward : Award
{
	public enum Stat
	{
		OPPONENT_SCORE
	}

	public enum Comparison
	{
		EQUAL_TO_OR_HIGHER,
		LOWER_THAN
	}
	
	public Stat stat;
	public Comparison mustBe;
	public float goal;
	
	public override bool unlocked
	{
		get
		{
			PlayerProfile profile = PlayerProfileController.get.currentProfile;
			float val = profile.lowestSpikeWonOpponentScore;
			return (mustBe == Comparison.EQUAL_TO_OR_HIGHER) ? val >= goal : val < goal;
		}
	}
}
