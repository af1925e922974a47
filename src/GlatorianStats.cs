/*
 * Holds a glatorian's four attributes and scales each by a bonus from InfoController into a float
 * modifier. Two stat sets add field by field, and the stats are stored as four int entries.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GlatorianStats : IStorable {
	public const int MAX_STAT_VALUE = 40;
	
	public int agility;
	public int strength;
	public int toughness;
	public int mind;
	
	public GlatorianStats() : this(0, 0, 0, 0) {}
	
	public GlatorianStats(int agility, int strength, int toughness, int mind) {
		this.agility = agility;
		this.strength = strength;
		this.toughness = toughness;
		this.mind = mind;
	}
	
	/// <summary>
	/// Multiplies the raw stat by the global bonus; e.g. strength 12 with a bonus of 0.5 gives 6.
	/// </summary>
	public float strengthModifier {
		get {
			return strength * InfoController.get.strengthBonus;
		}
	}
	
	public float toughnessModifier {
		get {
			return toughness * InfoController.get.toughnessBonus;
		}
	}
	
	public float agilityModifier {
		get {
			return agility * InfoController.get.agilityBonus;
		}
	}
	
	public float mindModifier {
		get {
			return mind * InfoController.get.mindBonus;
		}
	}
	
	public override string ToString ()
	{
		return "ag:"+agility+" st:"+strength+" to:"+toughness+" mi:"+mind;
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
			hashtable["agility"] = agility;
			hashtable["strength"] = strength;
			hashtable["toughness"] = toughness;
			hashtable["mind"] = mind;
			return hashtable;
		}
		set {
			agility = (int) value["agility"];
			strength = (int) value["strength"];
			toughness = (int) value["toughness"];
			mind = (int) value["mind"];
		}
	}

	/// <summary>
	/// Sets the object itself to 10 in every stat and returns an empty table, unlike the
	/// constructors, which default each stat to 0.
	/// </summary>
	public Hashtable storageDataDefaults {
		get {
			Hashtable hashtable = new Hashtable();
			agility = 10;
			strength = 10;
			toughness = 10;
			mind = 10;
			return hashtable;
		}
	}
	#endregion

    /// <summary>
    /// Returns a new object and leaves both operands unchanged; e.g. (10,10,10,10) plus (2,0,1,0)
    /// gives (12,10,11,10).
    /// </summary>
    public static GlatorianStats operator+(GlatorianStats a, GlatorianStats b) {
        return new GlatorianStats(
            a.agility + b.agility,
            a.strength + b.strength,
            a.toughness + b.toughness,
            a.mind + b.mind
            );
    }
}
