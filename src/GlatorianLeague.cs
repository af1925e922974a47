/*
 * Names five leagues and six places, where a lower Position value is a better place, and holds a
 * league's roster.
 */
using UnityEngine;

[System.Serializable]
public class GlatorianLeague {
	public enum ID {
		LEAGUE_ONE = 0,
		LEAGUE_TWO = 1,
		LEAGUE_THREE = 2,
		LEAGUE_FOUR = 3,
		LEAGUE_FIVE = 4
	}
	
	public enum Position {
		FIRST = 0,
		SECOND = 1,
		THIRD = 2,
		FOURTH = 3,
		FIFTH = 4,
		SIXTH = 5
	}
	
	public ID leagueID;
	public GlatorianInfo[] glatorians = new GlatorianInfo[0];
}
