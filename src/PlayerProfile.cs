using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player's avatars, the current one, and the best fight and spike records over all of them.
/// </summary>
public class PlayerProfile : IStorable
{
	/// <summary>
	/// The avatar a new profile starts with.
	/// </summary>
	public const GlatorianID FIRST_AVATAR = GlatorianID.Gresh;

	private List<GlatorianAvatarInfo> _avatars = new List<GlatorianAvatarInfo>();
	private GlatorianAvatarInfo _avatar;

	public float mostFightWonHealth;
	public float lowestFightWonHealth;
	public int lowestFightWonHits;
	public int mostFightLightHits;
	public int mostFightHeavyHits;
	public int mostFightThornaxHits;
	public int lowestSpikeWonOpponentScore;

	/// <summary>
	/// Fights won per league (first index) and opponent (second index, GlatorianID order).
	/// </summary>
	public int[,] fightOpponentDefeatedCount;

	public PlayerProfile()
	{
		Reset();
	}

	/// <summary>
	/// Every avatar the player has played.
	/// </summary>
	public List<GlatorianAvatarInfo> avatars { get { return _avatars; } }

	/// <summary>
	/// The avatar in use.
	/// </summary>
	public GlatorianAvatarInfo avatar { get { return _avatar; } }

	/// <summary>
	/// Makes the avatar of this id current, creating it on first choice.
	/// </summary>
	public void SetAvatar(GlatorianID id)
	{
		_avatar = _avatars.Find(a => a.id == id);
		if (_avatar == null) {
			_avatar = new GlatorianAvatarInfo(id);
			_avatars.Add(_avatar);
		}
	}

	void Reset()
	{
		_avatars.Clear();
		SetAvatar(FIRST_AVATAR);
		// Lowest records start above anything a won game can give.
		mostFightWonHealth = 0f;
		lowestFightWonHealth = float.MaxValue;
		lowestFightWonHits = int.MaxValue;
		mostFightLightHits = 0;
		mostFightHeavyHits = 0;
		mostFightThornaxHits = 0;
		lowestSpikeWonOpponentScore = int.MaxValue;
		fightOpponentDefeatedCount = new int[Enum.GetValues(typeof(GlatorianLeague.ID)).Length, Enum.GetValues(typeof(GlatorianID)).Length];
	}

	#region IStorable implementation
	public string storageID { get { return GetType().ToString(); } }

	/// <summary>
	/// Each avatar is saved in its own subdirectory of Storage.directory (which ends with '/'), named by its id.
	/// </summary>
	public Hashtable storageData
	{
		get
		{
			Hashtable hashtable = new Hashtable();
			Hashtable avatars = new Hashtable();
			string directory = Storage.directory;
			foreach (GlatorianAvatarInfo info in _avatars) {
				avatars[info.id.ToString()] = info.id;
				Storage.directory = directory + info.id + "/";
				Storage.Save(info);
			}
			Storage.directory = directory;
			hashtable["avatars"] = avatars;
			hashtable["avatar"] = _avatar.id;
			hashtable["mostFightWonHealth"] = mostFightWonHealth;
			hashtable["lowestFightWonHealth"] = lowestFightWonHealth;
			hashtable["lowestFightWonHits"] = lowestFightWonHits;
			hashtable["mostFightLightHits"] = mostFightLightHits;
			hashtable["mostFightHeavyHits"] = mostFightHeavyHits;
			hashtable["mostFightThornaxHits"] = mostFightThornaxHits;
			hashtable["lowestSpikeWonOpponentScore"] = lowestSpikeWonOpponentScore;
			// Keyed "league,opponent".
			Hashtable counts = new Hashtable();
			for (int league = 0; league < fightOpponentDefeatedCount.GetLength(0); league++) {
				for (int opponent = 0; opponent < fightOpponentDefeatedCount.GetLength(1); opponent++) {
					counts[league + "," + opponent] = fightOpponentDefeatedCount[league, opponent];
				}
			}
			hashtable["fightOpponentDefeatedCount"] = counts;
			return hashtable;
		}
		set
		{
			Reset();
			_avatars.Clear();
			string directory = Storage.directory;
			foreach (GlatorianID id in ((Hashtable) value["avatars"]).Values) {
				GlatorianAvatarInfo info = new GlatorianAvatarInfo(id);
				Storage.directory = directory + id + "/";
				Storage.Load(info);
				// An avatar without a file takes the defaults, whose id is not its own.
				info.id = id;
				_avatars.Add(info);
			}
			Storage.directory = directory;
			SetAvatar((GlatorianID) value["avatar"]);
			mostFightWonHealth = (float) value["mostFightWonHealth"];
			lowestFightWonHealth = (float) value["lowestFightWonHealth"];
			lowestFightWonHits = (int) value["lowestFightWonHits"];
			mostFightLightHits = (int) value["mostFightLightHits"];
			mostFightHeavyHits = (int) value["mostFightHeavyHits"];
			mostFightThornaxHits = (int) value["mostFightThornaxHits"];
			lowestSpikeWonOpponentScore = (int) value["lowestSpikeWonOpponentScore"];
			Hashtable counts = (Hashtable) value["fightOpponentDefeatedCount"];
			for (int league = 0; league < fightOpponentDefeatedCount.GetLength(0); league++) {
				for (int opponent = 0; opponent < fightOpponentDefeatedCount.GetLength(1); opponent++) {
					fightOpponentDefeatedCount[league, opponent] = (int) counts[league + "," + opponent];
				}
			}
		}
	}

	/// <summary>
	/// Getting the defaults resets this profile to a new one.
	/// </summary>
	public Hashtable storageDataDefaults
	{
		get
		{
			Reset();
			return new Hashtable();
		}
	}
	#endregion
}
