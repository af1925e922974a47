using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Manages extra info used metagame.
/// </summary>
public class InfoController : MonoBehaviour, IStorable
{
	private static InfoController instance;
	
	/// <summary>
	/// Gets and autoinitializes singleton object.
	/// </summary>
	/// <value>The instance.</value>
	public static InfoController get
	{
		get
		{
			if (instance == null) {
				// Loaded from Resources on first use. Init builds the id lookup and resets the
				// tutorial flags.
				instance = Resources.Load("Standard/EditMode/InfoController", typeof(InfoController)) as InfoController;
				instance.Init();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Gets the variable.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="var"></param>
	/// <returns></returns>
	public T GetVariable<T>(string var) where T : struct
	{
		// Returns default(T), such as 0 or false, when the key is missing or holds another type.
		// There is no conversion, so asking for an int when a float is stored gives 0.
		if (variables.ContainsKey(var) && variables[var] is T) {
			return (T) variables[var];
		}
		return new T();
	}
	
	/// <summary>
	/// Hidden in the Inspector and reset to false by Init. Not part of storageData, so it is not
	/// saved.
	/// </summary>
	[HideInInspector]
	public bool spikeTutorialShown;
	
	[HideInInspector]
	public bool fightTutorialShown;
	
	/// <summary>
	/// List of Glatorians (base values).
	/// </summary>
	public GlatorianBaseInfo[] glatorians = new GlatorianBaseInfo[0];

	/// <summary>
	/// Built once in Init from glatorians. Changes to the array after that are not picked up.
	/// </summary>
	private Dictionary<GlatorianID, GlatorianBaseInfo> glatoriansDictionary = new Dictionary<GlatorianID, GlatorianBaseInfo>();
	public GlatorianLeague[] leagues = new GlatorianLeague[0];
	
	public GlatorianLeague spikeballLeague = new GlatorianLeague();
	
	/// <summary>
	/// Current state of minor NPC variables.
	/// </summary>
	private Hashtable _variables = new Hashtable();
	
	// fight
	/// <summary>
	/// Information on player 1 character used in fights.
	/// </summary>
	public GlatorianInfo player1 = new GlatorianInfo();
	
	/// <summary>
	/// Information on player 2 character used in fights.
	/// </summary>
	public GlatorianInfo player2 = new GlatorianInfo();
	
	/// <summary>
	/// Fight damage and stat bonus per stat point.
	/// </summary>
	public float strengthBonus = 0.1f;
	public float toughnessBonus = 0.1f;
	public float agilityBonus = 0.05f;
	public float mindBonus = 0.015f;
	
	/// <summary>
	/// For thornax dart: factor that determines, how much damage is resisted, when toughness is over base value. (at toughness 10, toughness resistance is toughnessThornaxFactor * 100)
	/// </summary>
	public float toughnessThornaxFactor = 0.5f;
	
	/// <summary>
	/// For thornax dart: factor that determines, how much mind bonus is transfered to velocity. (0.1 would be 10% more velocity per mind bonus percent) 
	/// </summary>
	public float mindChargeFactor = 2.0f;
	
	/// <summary>
	/// Base damage given from light hits.
	/// </summary>
	public float baseDamageLight = 3f;
	
	/// <summary>
	/// Base damage given from heavy hits.
	/// </summary>
	public float baseDamageHeavy = 6f;
	
	/// <summary>
	/// For thornax: maximum amount of damage, that is given if thornax is charged maximum.
	/// </summary>
	public float thornaxMaxCharge = 2f;
	
	/// <summary>
	/// For thornax: maximum time, time is counted when held (not charged).
	/// </summary>
	public float thornaxMaxHold = 5f;
	
	/// <summary>
	/// For thornax: base damage, when thornax is charged minimal.
	/// </summary>
	public float thornaxBaseDamage = 1f;
	
	/// <summary>
	/// For thornax: bonus damage, when thornax is charged maximum.
	/// </summary>
	public float thornaxMaxBonusDamage = 1f;
	
	/// <summary>
	/// For thornax: max count of thornaxes that can be in a fight.
	/// </summary>
	public int thornaxMaxShots = int.MaxValue;
	
	/// <summary>
	/// Percentage factor that roughly determines blocking possibilities of light hits.
	/// </summary>
	public float baseParryLight = 0.5f;
	
	/// <summary>
	/// Percentage factor that determines blocking possibilities of light hits, if attack was thrown from above attacker's level.
	/// </summary>
	public float maxParryLight = 1f;
	
	/// <summary>
	/// Percentage factor that determines blocking possibilities of light hits, if attack was thrown from under attacker's level.
	/// </summary>
	public float minParryLight = 0.25f;
	
	/// <summary>
	/// Percentage factor that roughly determines blocking possibilities of heavy hits.
	/// </summary>
	public float baseParryHeavy = 0.25f;
	
	/// <summary>
	/// Percentage factor that determines blocking possibilities of heavy hits, if attack was thrown from above attacker's level.
	/// </summary>
	public float maxParryHeavy = 0.5f;
	
	/// <summary>
	/// Percentage factor below which blocking possibilities of heavy hits cannot fall.
	/// </summary>
	public float minParryHeavy;

	/// <summary>
	/// Determines how far damage multipliers can go.
	/// </summary>
	public float maxDamageModifier = 2.0f;

	/// <summary>
	/// Determines how far damage multipliers can go.
	/// </summary>
	public float minDamageModifier = 0.5f;

	/// <summary>
	/// For full opponent health reduction: damage multiplier.
	/// </summary>
	public float healthPerTab = 12f;
	
	/// <summary>
	/// How much health per 1 second should the player regenerate when stats are base values (when Regenerate is used)?
	/// </summary>
	public float baseRegeneration = 1f;
	
	/// <summary>
	/// How much health per 1 second should the player additionally regenerate with maximum stats (when Regenerate is used)?
	/// </summary>
	public float baseRegenerationBonus = 0.835f;

	/// <summary>
	/// How long should Glatorian be stunned (far away from the spike, wrong paddle dock, etc.)?
	/// </summary>
	public float spikeStunTime = 3f;
	
	/// <summary>
	/// How fast should Glatorian rotate the paddle around the spike (bar is the base spin speed)?
	/// </summary>
	public float humanSpikeSpeed = 8.5f;
	
	/// <summary>
	/// How fast should the AI Glatorian rotate the paddle around the spike (bar is the base spin speed)?
	/// </summary>
	public float aiSpikeSpeed = 4.5f;

	/// <summary>
	/// Initializes this instance.
	/// </summary>
	private void Init()
	{
		glatoriansDictionary.Clear();
		foreach (GlatorianBaseInfo glatorian in glatorians) {
			// If two entries share an id, the later one overwrites the earlier.
			glatoriansDictionary[glatorian.id] = glatorian;
		}
		
		// Reset whenever the instance is first loaded, so tutorials show again in each new
		// session.
		spikeTutorialShown = false;
		fightTutorialShown = false;
	}
	
	/// <summary>
	/// Clears custom variables.
	/// </summary>
	public void Clear()
	{
		// Replaces the table instead of emptying it, so a table obtained earlier from variables or
		// storageData keeps its old values.
		_variables = new Hashtable();
	}
	
	/// <summary>
	/// Gets GlatorianBaseInfo by id.
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public GlatorianBaseInfo GetGlatorianBaseInfo(GlatorianID id)
	{
		if (glatoriansDictionary.ContainsKey(id)) {
			return glatoriansDictionary[id];
		} else {
			// Unknown ids fall back to the Skrall entry. That entry must exist in glatorians, or
			// the lookup throws KeyNotFoundException.
			Debug.LogWarning("GlatorianBaseInfo not found for \"" + id + "\", returning " + GlatorianID.Skrall + " instead");
			return glatoriansDictionary[GlatorianID.Skrall];
		}
	}
	
	/// <summary>
	/// Gets the variables.
	/// </summary>
	/// <value>The variables.</value>
	public Hashtable variables { get { return _variables; } }
	
	/// <summary>
	/// Sets the variable.
	/// </summary>
	/// <param name="var">Variable.</param>
	public void SetVariable(string var)
	{
		// Flags are stored as 1.0f so that IsVariableSet, which reads only floats, sees them.
		variables[var] = 1.0f;
	}
	
	/// <summary>
	/// Clears the variable.
	/// </summary>
	/// <param name="var">Variable.</param>
	public void ClearVariable(string var)
	{
		// Stores 0 and keeps the key, so IsVariableSet then reports false.
		variables[var] = 0f;
	}
	
	/// <summary>
	/// Determines whether a nonzero variable is set.
	/// </summary>
	/// <returns><c>true</c> if is variable set the specified var; otherwise, <c>false</c>.</returns>
	/// <param name="var">Variable.</param>
	public bool IsVariableSet(string var)
	{
		bool set = false;
		// Values of any other type, such as int or bool, count as not set.
		if (variables.ContainsKey(var) && variables[var] is float) {
			float f = (float) variables[var];
			set = (f != 0f);
		}
		return set;
	}
	
	/// <summary>
	/// Sets the variable.
	/// </summary>
	/// <param name="var">Variable.</param>
	/// <param name="value">Value.</param>
	public void SetVariable(string var, object value)
	{
		// Ints are stored as floats so that float readers like IsVariableSet and ModifyVariable
		// handle them. Other types are stored as given.
		if (value is int) {
			value = (float)(int) (value);
			Debug.LogWarning(string.Format("Got an int coming in! (var: {0})", var));
		}
		_variables[var] = value;
	}

	/// <summary>
	/// Modifies the variable.
	/// </summary>
	/// <param name="var">Variable.</param>
	/// <param name="value">Value.</param>
	public void ModifyVariable(string var, float value)
	{
		// Adds to an existing float, and leaves a key holding another type unchanged. A missing
		// key starts from value: modifying by 2 gives 2.
		if (_variables.Contains(var)) {
			object currValue = _variables[var];
			if (currValue is float) {
				_variables[var] = (float)currValue + value;
			}
		} else {
			SetVariable(var, value);
		}
	}

	# region IStorable implementation
	
	public string storageID { get { return this.GetType().ToString(); } }

	public Hashtable storageData
	{
		get
		{
			Hashtable hashTable = new Hashtable();
			// Hands out the live table, not a copy, so later changes show up in it until Clear
			// replaces the table.
			hashTable["variables"] = _variables;
			return hashTable;
		}
		set
		{
			// The loaded data must hold a Hashtable under "variables", and that table becomes the
			// live one.
			_variables = (Hashtable) value["variables"];
		}
	}

	public Hashtable storageDataDefaults
	{
		get
		{
			Hashtable hashTable = new Hashtable();
			hashTable["variables"] = new Hashtable();
			return hashTable;
		}
	}
	
	# endregion
}
