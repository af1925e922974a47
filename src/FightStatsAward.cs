/*
 * Reads one fight record from the current profile, chosen by stat, and compares it with goal as
 * either at least goal or strictly below it.
 */
using System;

public class FightStatsAward : Award
{
	public enum Stat
	{
		HEALTH,
		DAMAGE_TAKEN,
		LIGHT_HITS,
		HEAVY_HITS,
		THORNAX_HITS,
		TOTAL_HITS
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
			
			float val;
			switch (stat)
			{
				case Stat.HEALTH:
					val = profile.mostFightWonHealth;
					break;
				case Stat.DAMAGE_TAKEN:
					// The lowest winning health is subtracted from 60, so a value of 45 gives 15.
					val = 60f - profile.lowestFightWonHealth;
					break;
				case Stat.LIGHT_HITS:
					val = profile.mostFightLightHits;
					break;
				case Stat.HEAVY_HITS:
					val = profile.mostFightHeavyHits;
					break;
				case Stat.THORNAX_HITS:
					val = profile.mostFightThornaxHits;
					break;
				case Stat.TOTAL_HITS:
				// TOTAL_HITS and any other value read lowestFightWonHits.
				default:
					val = profile.lowestFightWonHits;
					break;
			}
			
			// LOWER_THAN is strict: a value equal to goal fails it.
			return (mustBe == Comparison.EQUAL_TO_OR_HIGHER) ? val >= goal : val < goal;
		}
	}
}
