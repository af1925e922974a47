/*
 * Holds a league and a place in it, and steps the place toward FIRST and then into the next
 * league. Both values are stored as enum entries in a hashtable.
 */
using UnityEngine;
using System.Collections;

public class GlatorianGameRank : IStorable
{
	public GlatorianLeague.ID league;
	public GlatorianLeague.Position position = GlatorianLeague.Position.FIFTH;
	
	/// <summary>
	/// At FIRST, marks the league completed in InfoController and moves to FIFTH of the next
	/// league, or stays at FIRST of LEAGUE_FIVE. Otherwise a lower enum value is a better place, so
	/// e.g. THIRD becomes SECOND.
	/// </summary>
	public void Advance() {
		if(position == GlatorianLeague.Position.FIRST) {
			InfoController.get.SetVariable(string.Format("League{0} completed", league));
			if(league < GlatorianLeague.ID.LEAGUE_FIVE) {
				league = league + 1;
				position = GlatorianLeague.Position.FIFTH;
			}
		}
		else
			position = position - 1;
	}
	
	#region IStorable
	public new string storageID {
		get {
			return GetType().ToString();
		}
	}

	public override string ToString ()
	{
		return position+" in "+league;
	}

	public new Hashtable storageData {
		get {
			Hashtable hashtable = new Hashtable();
			hashtable["league"] = league;
			hashtable["position"] = position;
			return hashtable;
		}
		set {
			league = (GlatorianLeague.ID) value["league"];
			position = (GlatorianLeague.Position) value["position"];
		}
	}

	/// <summary>
	/// From this default, the first Advance lands on FIFTH of LEAGUE_ONE.
	/// </summary>
	public new Hashtable storageDataDefaults {
		get {
			Hashtable hashtable = new Hashtable();
			league = GlatorianLeague.ID.LEAGUE_ONE;
			position = GlatorianLeague.Position.SIXTH; //Note: Startvalue greater than the legal
			return hashtable;
		}
	}
	#endregion
}
