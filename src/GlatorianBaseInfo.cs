/*
 * Holds a glatorian's id, base stats and fight AI tuning, and stores them through IStorable. The
 * hashtable carries only the id; baseStats is saved and loaded through Storage directly, and
 * fightAI is not stored.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GlatorianBaseInfo : IStorable {
	public GlatorianID id = GlatorianID.Skrall;
	public GlatorianStats baseStats;
	public GlatorianFightAIBehaviour fightAI;
	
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
			Storage.Save(baseStats);
			return hashtable;
		}
		set {
			id = (GlatorianID) value["id"];
			// Loading fills a fresh GlatorianStats, so the previous baseStats object is replaced
			// rather than updated.
			Storage.Load(baseStats = new GlatorianStats());
		}
	}

	public Hashtable storageDataDefaults {
		get {
			Hashtable hashtable = new Hashtable();
			id = GlatorianID.Skrall;
			baseStats = new GlatorianStats();
			return hashtable;
		}
	}
	#endregion
}
