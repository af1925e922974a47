using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// The fight game through the host: showroom Fight button, opponent, the fight with keys, end screen, back.
/// Player1 (Gresh) starts at x 4, Berix at x -4; Left walks toward Berix. In the tutorial (first fight)
/// Berix is driven by the second player's keys (q light, e heavy, r thornax, w dodge).
/// </summary>
public class FightTests
{
	const string toFight = "frames 10\nmouseon ExitGate\nmouseclick\nframes 5\nclick Arena fight\nframes 5\nclick BerixShield\nframes 2\nclick Fight!\n";
	const string forfeit = "press Escape\nframes 5\nclick Give up\nframes 60\n";

	static string Repeat(string s, int n) { return string.Concat(Enumerable.Repeat(s, n)); }

	// A won tutorial fight: thornax hit and dodged, parry with healing, a dodge, attacks in and out of range.
	static readonly Lazy<(Host.Result run, string save)> win = new Lazy<(Host.Result, string)>(() => {
		string save = Host.NewSave();
		string script = toFight + "frames 120\nscreen\nframes 50\nscreen\nframes 70\n"
			+ "press Z\nframes 60\n"
			+ "hold C\nframes 50\nrelease C\nframes 100\nscreen\n"
			+ "hold C\nframes 50\nrelease C\nframes 40\npress W\nframes 100\nscreen\n"
			+ "hold LeftArrow\nframes 220\nrelease LeftArrow\nframes 5\n"
			+ "press E\nframes 5\nhold V\nframes 100\nscreen\nframes 100\nscreen\nrelease V\nframes 60\n"
			+ "press Q\nframes 5\npress UpArrow\nframes 100\n"
			+ Repeat("press Z\nframes 60\n", 2) + Repeat("press X\nframes 60\n", 10) + "screen\n"
			+ "click Exit\nframes 100\nscreen\n";
		return (Host.Run(script, save), save);
	});

	/// <summary>The run's screens, in order.</summary>
	static string[] Screens(Host.Result run)
	{
		return run.output.Split("--- screen").Skip(1).ToArray();
	}

	/// <summary>The HUD's parts: [1] is player2's (drawn first), [2] player1's.</summary>
	static string[] Hud(string screen) { return screen.Split("HudBackground"); }

	static int Count(string text, string part) { return text.Split(part).Length - 1; }

	static int BarWidth(string hud) { return int.Parse(hud.Split("HealthBar ")[1].Split('x')[0]); }

	static string Saved(string save, string file) { return File.ReadAllText(Path.Combine(save, "SaveGame", file)); }

	[Fact]
	public void CountdownThenHud()
	{
		string[] s = Screens(win.Value.run);
		Assert.Contains("scene FightTutorial", s[0]);
		Assert.Contains("[label] 1", s[0]);
		Assert.Contains("[label] Fight!", s[1]);
		Assert.Equal(3, Count(Hud(s[1])[2], "ThornaxCharge 24x24"));
		Assert.Contains("HealthBar 200x16", Hud(s[1])[2]);
		Assert.DoesNotContain("Exception", win.Value.run.log);
	}

	[Fact]
	public void ThornaxHitsThenIsDodgedAndSpendsAmmo()
	{
		string[] s = Screens(win.Value.run);
		Assert.Equal(2, Count(Hud(s[2])[2], "ThornaxCharge 24x24"));
		Assert.True(BarWidth(Hud(s[2])[1]) < 200);
		Assert.Equal(1, Count(Hud(s[3])[2], "ThornaxCharge 24x24"));
		Assert.Equal(BarWidth(Hud(s[2])[1]), BarWidth(Hud(s[3])[1]));
	}

	[Fact]
	public void ParryHealsWhileHeld()
	{
		string[] s = Screens(win.Value.run);
		int hit = BarWidth(Hud(s[4])[2]), later = BarWidth(Hud(s[5])[2]);
		Assert.True(hit < 200 && later > hit, hit + " then " + later);
	}

	[Fact]
	public void EndScreenCountsHitsParriesAndDodges()
	{
		string end = Screens(win.Value.run)[6];
		Assert.Contains("[label] You won!", end);
		Assert.Contains("Light hits\n[label] 2 / 3 = 67%", end);
		Assert.Contains("Heavy hits\n[label] 8 / 8 = 100%", end);
		Assert.Contains("Thornax hits\n[label] 1 / 2 = 50%", end);
		Assert.Contains("Attacks parried\n[label] 1\n", end);
		Assert.Contains("Attacks dodged\n[label] 1\n", end);
		Assert.DoesNotContain("Try again", end);
	}

	[Fact]
	public void ExitAfterAWinReturnsToShowroomWithTheWinSaved()
	{
		Assert.Contains("scene ShowRoom", Screens(win.Value.run)[7]);
		string save = win.Value.save;
		string avatar = Saved(save, "Gresh/GlatorianAvatarInfo.json");
		Assert.Contains("\"fightsWon\":[\"int\",1]", avatar);
		Assert.Contains("\"unusedStatPoints\":[\"int\",1]", avatar);
		Assert.Contains("FOURTH", Saved(save, "Gresh/fightOpponent/GlatorianGameRank.json"));
		Assert.Contains("Gresh defeated Berix", Saved(save, "InfoController.json"));
		// Berix is GlatorianID 3, beaten in the first league.
		Assert.Contains("\"0,3\":[\"int\",1]", Saved(save, "PlayerProfile.json"));
	}

	[Fact]
	public void WallAndFighterStopMovingPauseForfeitSavesLossAndTryAgainRestarts()
	{
		// Backing into the wall, then walking on: without the wall or the stop at the other fighter the
		// heavy attack would land out of reach.
		string save = Host.NewSave();
		Host.Result run = Host.Run(toFight + "frames 240\nhold RightArrow\nframes 500\nrelease RightArrow\n"
			+ "hold LeftArrow\nframes 600\nrelease LeftArrow\npress X\nframes 80\n"
			+ "press Escape\nframes 5\nscreen\nframes 100\nclick Continue\nframes 5\nscreen\n"
			+ forfeit + "screen\nclick Try again\nframes 60\nscreen\n", save);
		string[] s = Screens(run);
		Assert.Contains("[label] Paused", s[0]);
		Assert.Contains("(tooltip: Give up)", s[0]);
		Assert.DoesNotContain("Paused", s[1]);
		Assert.Contains("[label] Berix won!", s[2]);
		Assert.Contains("Heavy hits\n[label] 1 / 1 = 100%", s[2]);
		Assert.Contains("\"fightsLost\":[\"int\",1]", Saved(save, "Gresh/GlatorianAvatarInfo.json"));
		Assert.Contains("[label] 1", s[3]);
		Assert.Equal(200, BarWidth(Hud(s[3])[1]));
		Assert.Equal(3, Count(Hud(s[3])[2], "ThornaxCharge 24x24"));
	}

	[Fact]
	public void ArenaAiPlaysBerixsBehaviourFreezesWhilePausedAndWins()
	{
		string save = Host.NewSave();
		Host.Result run = Host.Run(toFight + "frames 240\n" + forfeit + "click Exit\nframes 100\n"
			+ toFight + "editor\nframes 300\nscreen\npress Escape\nframes 5\nscreen\nframes 300\nscreen\nclick Continue\nframes 2500\nscreen\n", save);
		string[] s = Screens(run);
		Assert.Contains("scene FightArena", s[0]);
		Assert.Contains("Parry or dodge:\n[label] Parry\n[slider 0.833 in 0..1]", s[0]);
		Assert.Contains("Light or heavy attack:\n[label] Light\n[slider 0.167 in 0..1]", s[0]);
		// The AI's choices may change while paused, but nothing moves on: the HUD stays as it was.
		Assert.Equal(s[1].Substring(s[1].IndexOf("[texture]")), s[2].Substring(s[2].IndexOf("[texture]")));
		Assert.Contains("[label] Berix won!", s[3]);
		Assert.Contains("\"fightsLost\":[\"int\",2]", Saved(save, "Gresh/GlatorianAvatarInfo.json"));
	}

	[Fact]
	public void ThornaxNeedsRangeAndAShotCutShortSpendsNoAmmoDodgeBeginIsHit()
	{
		// Berix fires first; his ball stuns Gresh before Gresh's own throw; then a charge at close range
		// does nothing; a dodge still in its first half when the light attack lands does not count.
		Host.Result run = Host.Run(toFight + "frames 240\nhold R\nframes 20\nrelease R\nframes 5\n"
			+ "hold C\nframes 45\nrelease C\nframes 100\nscreen\n"
			+ "hold LeftArrow\nframes 250\nrelease LeftArrow\nhold C\nframes 60\nscreen\nrelease C\n"
			+ "press Q\nframes 30\npress UpArrow\nframes 100\n" + forfeit + "screen\n");
		string[] s = Screens(run);
		Assert.Equal(2, Count(Hud(s[0])[1], "ThornaxCharge 24x24"));
		Assert.Equal(3, Count(Hud(s[0])[2], "ThornaxCharge 24x24"));
		Assert.True(BarWidth(Hud(s[0])[2]) < 200);
		Assert.Contains("ThornaxBar 0x0", Hud(s[1])[2]);
		Assert.Equal(3, Count(Hud(s[1])[2], "ThornaxCharge 24x24"));
		Assert.Contains("Thornax hits\n[label] 0 / 0 = 100%", s[2]);
		Assert.Contains("Attacks dodged\n[label] 0\n", s[2]);
	}
}
