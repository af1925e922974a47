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
	/// Each avatar is saved in its own subdirectory, named by its id.
	/// </summary>
	public Hashtable storageData
	{
		get
		{
			Hashtable hashtable = new Hashtable();
			string directory = Storage.directory;
			GlatorianID[] ids = new GlatorianID[_avatars.Count];
			for (int i = 0; i < ids.Length; i++) {
				ids[i] = _avatars[i].id;
				Storage.directory = AvatarDirectory(directory, ids[i]);
				Storage.Save(_avatars[i]);
			}
			Storage.directory = directory;
			hashtable["avatars"] = ids;
			hashtable["avatar"] = _avatar.id;
			hashtable["mostFightWonHealth"] = mostFightWonHealth;
			hashtable["lowestFightWonHealth"] = lowestFightWonHealth;
			hashtable["lowestFightWonHits"] = lowestFightWonHits;
			hashtable["mostFightLightHits"] = mostFightLightHits;
			hashtable["mostFightHeavyHits"] = mostFightHeavyHits;
			hashtable["mostFightThornaxHits"] = mostFightThornaxHits;
			hashtable["lowestSpikeWonOpponentScore"] = lowestSpikeWonOpponentScore;
			// Flattened by rows; the row length lets a save survive a longer GlatorianID list.
			int columns = fightOpponentDefeatedCount.GetLength(1);
			int[] counts = new int[fightOpponentDefeatedCount.Length];
			for (int i = 0; i < counts.Length; i++) {
				counts[i] = fightOpponentDefeatedCount[i / columns, i % columns];
			}
			hashtable["fightOpponentDefeatedCount"] = counts;
			hashtable["fightOpponentColumns"] = columns;
			return hashtable;
		}
		set
		{
			Reset();
			_avatars.Clear();
			string directory = Storage.directory;
			foreach (GlatorianID id in (GlatorianID[]) value["avatars"]) {
				GlatorianAvatarInfo info = new GlatorianAvatarInfo(id);
				Storage.directory = AvatarDirectory(directory, id);
				Storage.Load(info);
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
			int[] counts = (int[]) value["fightOpponentDefeatedCount"];
			int columns = (int) value["fightOpponentColumns"];
			for (int i = 0; i < counts.Length; i++) {
				int row = i / columns, column = i % columns;
				if (row < fightOpponentDefeatedCount.GetLength(0) && column < fightOpponentDefeatedCount.GetLength(1)) {
					fightOpponentDefeatedCount[row, column] = counts[i];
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

	static string AvatarDirectory(string directory, GlatorianID id)
	{
		return directory.TrimEnd('/') + "/" + id + "/";
	}
}
