using System.Collections;
using UnityEngine;
using Xunit;

[Xunit.Collection("InProcess")]
public class SaveTests
{
	[Fact]
	public void SecondStartShowsWhatTheFirstSaved()
	{
		string save = Host.NewSave();
		// Stat points come from a won fight: the editor's cheat wins one, giving up the next
		// returns to the showroom, which unlocks and saves the award.
		Host.Result first = Host.Run(@"editor
frames 60
mouseon ShieldColumn
mouseclick
frames 5
type 74R1XR
frames 2
click Activate
frames 5
mouseon AtakusShield
mouseclick
frames 5
mouseon ExitGate
mouseclick
frames 5
click Arena fight
frames 20
click Cheat (win fight)
frames 5
click Fight!
frames 200
press Escape
frames 5
click Give up
frames 300
click Exit
frames 200
screen
click OK
frames 60
mouseon SelectedGlatorian
mouseclick
frames 5
click plus
frames 3
click Back
frames 10
", save);
		Assert.Contains("You unlocked a new award!", first.lastScreen);
		Assert.DoesNotContain("Error", first.log);

		Host.Result second = Host.Run(@"frames 100
screen
mouseon GreshShield
mouseclick
frames 5
mouseon AtakusShield
mouseclick
frames 5
mouseon SelectedGlatorian
mouseclick
frames 5
screen
click Back
frames 10
mouseon AwardBanner
mouseclick
frames 5
screen
", save);
		Assert.DoesNotContain("Error", second.log);
		string[] screens = second.output.Split("--- screen");
		// No award announced again: it was saved as unlocked.
		Assert.DoesNotContain("Congratulations", screens[1]);
		// The unlocked shield picks Atakus again, with the added strength point (12 + 1) and the fights.
		Assert.Contains("[label] Atakus\n", screens[2]);
		Assert.Contains("[button] Strength (tooltip: Power of your blows)\n[label] 13\n", screens[2]);
		Assert.Contains("[label] Fights won:\n[label] 1\n[label] Fights lost:\n[label] 1\n", screens[2]);
		Assert.Contains("Your collection (1/18)", screens[3]);
	}

	class Box : IStorable
	{
		public Hashtable data = new Hashtable(), defaults = new Hashtable();
		public int defaultsRead;
		public string storageID { get { return "Box"; } }
		public Hashtable storageData { get { return data; } set { data = value; } }
		public Hashtable storageDataDefaults { get { defaultsRead++; return defaults; } }
	}

	static string NewFolder()
	{
		Storage.directory = "/";
		return Application.persistentDataPath = Host.NewSave();
	}

	[Fact]
	public void NothingSavedTakesTheDefaults()
	{
		NewFolder();
		// The defaults' getter resets the object; an empty table sets nothing more.
		GlatorianGameRank rank = new GlatorianGameRank();
		rank.league = GlatorianLeague.ID.LEAGUE_THREE;
		rank.position = GlatorianLeague.Position.FIRST;
		Storage.Load(rank);
		Assert.Equal(GlatorianLeague.ID.LEAGUE_ONE, rank.league);
		Assert.Equal(GlatorianLeague.Position.SIXTH, rank.position);

		Box empty = new Box();
		Hashtable kept = empty.data;
		Storage.Load(empty);
		Assert.Equal(1, empty.defaultsRead);
		Assert.Same(kept, empty.data);

		// Defaults with values go to the setter, as InfoController's "variables" do.
		Box full = new Box();
		full.defaults["variables"] = new Hashtable();
		Storage.Load(full);
		Assert.Same(full.defaults, full.data);

		// A profile without a save is a new one, with the first avatar.
		PlayerProfile profile = new PlayerProfile();
		profile.SetAvatar(GlatorianID.Berix);
		Storage.Load(profile);
		Assert.Equal(PlayerProfile.FIRST_AVATAR, Assert.Single(profile.avatars).id);
	}
}
