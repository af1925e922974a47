/*
 * Decides from the current profile's fightOpponentDefeatedCount table whether enough wins against
 * one opponent, or against all of them, reach goal.
 */
using System;
using UnityEngine;

public class FightOpponentBeatenAward : Award
{
	public enum League
	{
		ALL_LEAGUES,
		SAME_LEAGUE
	}
	
	public GlatorianID opponent;
	public bool anyOpponent;
	public League league;
	public int goal;

	public override bool unlocked
	{
		get
		{
			PlayerProfile profile = PlayerProfileController.get.currentProfile;
			
			// The opponent's position in the enum's value order picks its column; with anyOpponent
			// set, every column counts and this index is not used.
			int oppIndex = 0;
			if (!anyOpponent) {
				foreach (GlatorianID id in Enum.GetValues(typeof(GlatorianID))) {
					if (id == opponent) {
						break;
					}
					oppIndex++;
				}
			}
			
			int maxWins = 0;
			int totalWins = 0;
			// For example, if opponent column 0 holds 2 in one row and 3 in another, the row sums
			// are 2 and 3 and the total is 5.
			for (int addedStat = 0; addedStat < profile.fightOpponentDefeatedCount.GetLength(0); addedStat++) {
				int rowWins = 0;
				for (int oppIndex2 = 0; oppIndex2 < profile.fightOpponentDefeatedCount.GetLength(1); oppIndex2++) {
					if (anyOpponent || oppIndex2 == oppIndex) {
						totalWins += profile.fightOpponentDefeatedCount[addedStat, oppIndex2];
						rowWins += profile.fightOpponentDefeatedCount[addedStat, oppIndex2];
					
					}
				}
				maxWins = Mathf.Max(maxWins, rowWins);
			}

			// With goal 4, SAME_LEAGUE compares the best single row (3) and fails, while
			// ALL_LEAGUES compares the total (5) and passes.
			return (league == League.SAME_LEAGUE ? maxWins : totalWins) >= goal;
		}
	}
}
