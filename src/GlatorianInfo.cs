/*
 * Pairs a glatorian id with stats added on top of its base stats. The stats property sums the two,
 * looking up the base stats in InfoController on each read. Storage keeps the id in the hashtable
 * and saves addedStats through Storage separately.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GlatorianInfo : IStorable
{
	public GlatorianID id = GlatorianID.Skrall;
	public GlatorianStats addedStats;
	
	public GlatorianStats stats {
		get {
			// Returns a new object on each read, so changing the result leaves addedStats
			// untouched.
			return InfoController.get.GetGlatorianBaseInfo(id).baseStats + addedStats;
		}
	}
	
	#region IStorable implementation
	public string storageID {
		get {
			return GetType().ToString();
		}
	}

	public Hashtable storageData {
		get {
			Hashtable hashtable = new Hashtable();
			hashtable["id"] = id;
			Storage.Save(addedStats);
			return hashtable;
		}
		set {
			id = (GlatorianID) value["id"];
			Storage.Load(addedStats = new GlatorianStats());
		}
	}

	public Hashtable storageDataDefaults {
		get {
			Hashtable hashtable = new Hashtable();
			id = GlatorianID.Skrall;
			addedStats = new GlatorianStats();
			return hashtable;
		}
	}
	#endregion
}
