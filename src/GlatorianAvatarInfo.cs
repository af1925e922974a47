/*
 * Tracks the player avatar's progress: fight and spike tallies, unspent stat points, a completion
 * flag and three league ranks. WinFight updates records on the current profile, counts the
 * defeated opponent and sets a "{id} defeated {opponent}" variable in InfoController. When that
 * fight was at the best rank reached, it also grants stat points and advances that rank, moving
 * fightOpponent with it. GetOpponent turns a rank into a league member. Storage writes the ranks
 * as separate Storage entries under suffixed directories and keeps the counters in the base
 * hashtable.
 */
using UnityEngine;
using System.Collections;

public class GlatorianAvatarInfo : GlatorianInfo, IStorable {
	public bool fightGameCompleted;
	public int unusedStatPoints;
	
	/// <summary>
	/// Chains to the id constructor so addedStats starts as all zeros.
	/// </summary>
	public GlatorianAvatarInfo() : this(GlatorianID.Skrall) {}
	
	/// <summary>
	/// bestFightOpponent is the furthest rank reached and fightOpponent the rank being fought;
	/// WinFight only makes progress when the two match. spikeOpponent is only saved and loaded in
	/// this class.
	/// </summary>
	public GlatorianGameRank
		bestFightOpponent = new GlatorianGameRank(),
		fightOpponent = new GlatorianGameRank(),
		spikeOpponent = new GlatorianGameRank();
	
	public GlatorianAvatarInfo(GlatorianID id) {
		this.id = id;
		addedStats = new GlatorianStats(0, 0, 0, 0);
	}
	
	public int fightsTotal{
		get{
			return fightsWon + fightsLost;
		}
	}

	/// <summary>
	/// The counters have private setters, so they change only through the Win, Lose and Draw
	/// methods and through storage loading.
	/// </summary>
	private int _fightsWon;
	public int fightsWon{
		get{
			return _fightsWon;
		}
		private set{
			_fightsWon = value;
		}
	}

	private int _fightsLost;
	public int fightsLost{
		get{
			return _fightsLost;
		}
		private set{
			_fightsLost = value;
		}
	}

	public int spikesTotal{
		get{
			return spikesWon + spikesLost + spikesDraw;
		}
	}

	private int _spikesWon;
	public int spikesWon{
		get{
			return _spikesWon;
		}
		private set{
			_spikesWon = value;
		}
	}

	private int _spikesLost;
	public int spikesLost{
		get{
			return _spikesLost;
		}
		private set{
			_spikesLost = value;
		}
	}

	private int _spikesDraw;
	public int spikesDraw{
		get{
			return _spikesDraw;
		}
		private set{
			_spikesDraw = value;
		}
	}
	
	/// <summary>
	/// Chooses the league from the current profile avatar's fightOpponent league, not from
	/// opponentRank.league, and indexes leagues by the enum's int value, so the array must be
	/// ordered by GlatorianLeague.ID.
	/// </summary>
	public GlatorianInfo GetOpponent(GlatorianLeague[] leagues, GlatorianGameRank opponentRank) {
		return GetOpponent(leagues[(int)PlayerProfileController.get.currentProfile.avatar.fightOpponent.league], opponentRank);
	}
	
	public GlatorianInfo GetOpponent(GlatorianLeague league, GlatorianGameRank opponentRank) {
		GlatorianAvatarInfo avatar = PlayerProfileController.get.currentProfile.avatar;
		// Counts down from the highest Position value across league members other than the avatar,
		// so the first such member matches FIFTH, the lowest of a league's five opponents, and each
		// later one the next better place. SIXTH, the starting rank, matches none.
		int num = System.Enum.GetValues(typeof(GlatorianLeague.Position)).Length - 1;
		
		foreach(GlatorianInfo info in league.glatorians)
		if(info.id != avatar.id) {
			--num;
			
			if(num == (int)opponentRank.position)
				return info;
		}
		// Reached when no member sits at the requested place, e.g. SIXTH, or FIRST in a league
		// with fewer than five members besides the avatar.
		UnityEngine.Debug.LogWarning("Unable to get opponent: "+opponentRank+" "+league.leagueID+". Will play with myself instead ("+avatar.id+")");
		return avatar;
	}
	
	public void WinFight(FightStats fightStats, float myHealth, GlatorianID opponentID) {
		PlayerProfile currentProfile = PlayerProfileController.get.currentProfile;
		// These records live on the current profile, not on this avatar instance.
		currentProfile.mostFightWonHealth = Mathf.Max(currentProfile.mostFightWonHealth, myHealth);
		currentProfile.lowestFightWonHealth = Mathf.Min(currentProfile.lowestFightWonHealth, myHealth);
		
		// Without fight stats, only the health records change.
		if(fightStats != null) {
			currentProfile.lowestFightWonHits = Mathf.Min(currentProfile.lowestFightWonHits, fightStats.lightHits + fightStats.heavyHits + fightStats.thornaxHits);
			currentProfile.mostFightLightHits = Mathf.Max(currentProfile.mostFightLightHits, fightStats.lightHits);
			currentProfile.mostFightHeavyHits = Mathf.Max(currentProfile.mostFightHeavyHits, fightStats.heavyHits);
			currentProfile.mostFightThornaxHits = Mathf.Max(currentProfile.mostFightThornaxHits, fightStats.thornaxHits);
		}
		
		// The counter's column is the opponent's ordinal in Enum.GetValues order, which is sorted
		// by underlying value, and its row is the current fight league.
		int iOpponent = 0;
		foreach(GlatorianID id in System.Enum.GetValues(typeof(GlatorianID))) {
			if(opponentID == id)
				++currentProfile.fightOpponentDefeatedCount[(int)fightOpponent.league, iOpponent];
			++iOpponent;
		}
		
		fightsWon += 1;
		
		// ShowBanner checks this variable to decide whether to show the opponent's banner.
		InfoController.get.SetVariable(string.Format("{0} defeated {1}", id, opponentID));
		
		// Progress needs a win at the best rank reached. Below FIRST the win grants one point;
		// e.g. a win at THIRD of LEAGUE_TWO gives one point and moves both ranks to SECOND. At
		// FIRST it grants five points, and fightGameCompleted becomes true only in LEAGUE_FIVE;
		// after that, further wins at FIRST grant nothing and Advance keeps LEAGUE_FIVE at FIRST.
		if(fightOpponent.league == bestFightOpponent.league && fightOpponent.position == bestFightOpponent.position) {
			if(bestFightOpponent.position == GlatorianLeague.Position.FIRST) {
				if(!fightGameCompleted) {
					fightGameCompleted = bestFightOpponent.league == GlatorianLeague.ID.LEAGUE_FIVE;
					unusedStatPoints += 5;
				}
			}
			else
				++unusedStatPoints;
			
			bestFightOpponent.Advance();
			fightOpponent.league = bestFightOpponent.league;
			fightOpponent.position = bestFightOpponent.position;
		}
	}
	
	public void LoseFight() {
		fightsLost += 1;
	}
	
	public void WinSpike(int myScore, int opponentScore) {
		PlayerProfile currentProfile = PlayerProfileController.get.currentProfile;
		currentProfile.lowestSpikeWonOpponentScore = UnityEngine.Mathf.Min(currentProfile.lowestSpikeWonOpponentScore, opponentScore);
		spikesWon += 1;
	}
	
	public void LoseSpike() {
		spikesLost += 1;
	}
	
	public void DrawSpike() {
		spikesDraw += 1;
	}
	
	#region IStorable implementation
	public new string storageID {
		get {
			return GetType().ToString();
		}
	}
	
	public override string ToString ()
	{
		return id+": "+bestFightOpponent+", stats: "+stats+" ("+unusedStatPoints+" unused points)";
	}
	
	
	/// <summary>
	/// Reading this property saves the three ranks as a side effect. Storage.directory is shared
	/// state, so each rank gets its own suffixed directory and the original is put back before the
	/// counters are added. Because the class restates IStorable, interface calls reach this member
	/// rather than the hidden base one.
	/// </summary>
	public new Hashtable storageData {
		get {
			Hashtable hashtable = base.storageData;
			string directory = Storage.directory;
			Storage.directory = directory + "bestFightOpponent";
			Storage.Save(bestFightOpponent);
			Storage.directory = directory + "fightOpponent";
			Storage.Save(fightOpponent);
			Storage.directory = directory + "spikeOpponent";
			Storage.Save(spikeOpponent);
			Storage.directory = directory;
			hashtable["unusedStatPoints"] = unusedStatPoints;
			hashtable["fightGameCompleted"] = fightGameCompleted;
			hashtable["fightsWon"] = fightsWon;
			hashtable["fightsLost"] = fightsLost;
			hashtable["spikesWon"] = spikesWon;
			hashtable["spikesLost"] = spikesLost;
			hashtable["spikesDraw"] = spikesDraw;
			return hashtable;
		}
		// The ranks load with the same directory suffixes they were saved with. spikesDraw is
		// optional, so data without it still loads and keeps the current draw count.
		set {
			base.storageData = value;
			string directory = Storage.directory;
			Storage.directory = directory + "bestFightOpponent";
			Storage.Load(bestFightOpponent);
			Storage.directory = directory + "fightOpponent";
			Storage.Load(fightOpponent);
			Storage.directory = directory + "spikeOpponent";
			Storage.Load(spikeOpponent);
			Storage.directory = directory;
			unusedStatPoints = (int) value["unusedStatPoints"];
			fightGameCompleted = (bool) value["fightGameCompleted"];
			fightsWon = (int) value["fightsWon"];
			fightsLost = (int) value["fightsLost"];
			spikesWon = (int) value["spikesWon"];
			spikesLost = (int) value["spikesLost"];
			if(value.ContainsKey("spikesDraw"))
				spikesDraw = (int) value["spikesDraw"];
		}
	}
	
	/// <summary>
	/// Only the base defaults apply, which reset id to Skrall and replace addedStats; counters,
	/// points and ranks keep their values.
	/// </summary>
	public new Hashtable storageDataDefaults {
		get {
			Hashtable hashtable = base.storageDataDefaults;
			//GlatorianGameRank objects should be serialized
			return hashtable;
		}
	}
	#endregion
}
