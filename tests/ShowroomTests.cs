/*
 * Drives the showroom through the example host. Each test builds a script from the small helpers
 * below, runs it in a fresh process through Host.Run, and then checks the text of each "---
 * screen" print in order. Where a save folder is passed, it also checks the JSON files written
 * under that folder's SaveGame subfolder. On, Click and Unlock each append one action and then a
 * wait in frames, so the order of the fragments is the order in which the game sees them. Wins and
 * Reenter chain these into longer routes. Tests that read saved files pass their own folder from
 * Host.NewSave; the others let Run make one.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The showroom's screens and choices, played through the host with a script.</summary>
public class ShowroomTests
{
	/// <summary>
	/// Points the mouse at a scene object by name, clicks it and waits the given number of frames,
	/// 5 by default.
	/// </summary>
	static string On(string obj, int frames = 5) { return "mouseon " + obj + "\nmouseclick\nframes " + frames + "\n"; }
	/// <summary>
	/// Clicks a GUI control by its text and waits 2 frames by default; steps that change scene or
	/// open a menu pass a longer wait, such as 30 or 60.
	/// </summary>
	static string Click(string text, int frames = 2) { return "click " + text + "\nframes " + frames + "\n"; }
	/// <summary>
	/// Opens the code field by clicking ShieldColumn, types the code, waits one frame, confirms
	/// with the given key and waits 30 frames. For example, Unlock("abc", "KeypadEnter") yields
	/// "mouseon ShieldColumn\nmouseclick\nframes 5\ntype abc\nframes 1\npress KeypadEnter\nframes
	/// 30\n".
	/// </summary>
	static string Unlock(string code, string key = "Return") { return On("ShieldColumn") + "type " + code + "\nframes 1\npress " + key + "\nframes 30\n"; }
	/// <summary>
	/// The host command that prints the current screen as a "--- screen" block; Screens reads these
	/// blocks back by index, in print order.
	/// </summary>
	const string Screen = "screen\n";
	/// <summary>Back to the showroom through the camp's gate, which runs the showroom's Start again.</summary>
	static readonly string Reenter = On("ExitGate") + Click("Visit the camp", 60) + On("ShowRoomGate", 200);

	/// <summary>Wins n fights with the editor's cheat button in the league chooser.</summary>
	static string Wins(int n)
	{
		// Switches the host to editor mode, then opens the league chooser through ExitGate. For
		// example, Wins(3) appends three Cheat clicks one frame apart, then Back with a 30-frame
		// wait.
		return "editor\nframes 10\n" + On("ExitGate") + Click("Arena fight", 30)
			+ string.Concat(Enumerable.Repeat(Click("Cheat", 1), n)) + Click("Back", 30);
	}

	/// <summary>The screen prints of a run, in order.</summary>
	static string[] Screens(Host.Result run) { return run.output.Split("--- screen").Skip(1).ToArray(); }

	/// <summary>
	/// Reads a file the game wrote, such as Gresh/GlatorianStats.json; File.ReadAllText throws if
	/// that file was never written.
	/// </summary>
	static string Saved(string save, string file) { return File.ReadAllText(Path.Combine(save, "SaveGame", file)); }

	[Fact]
	public void ChoosingAShieldSetsTheAvatarModelAndBanners()
	{
		string save = Host.NewSave();
		Host.Result run = Host.Run("frames 10\n" + Screen
			+ On("AtakusShield") + On("SelectedGlatorian") + Screen + Click("Back", 30)
			+ Unlock("74r1xr") + On("AtakusShield") + Screen
			+ On("SelectedGlatorian_Atakus_Puppet") + Screen + Click("Back", 30)
			+ On("GreshShield") + On("AtakusShield") + Screen, save);
		// The screens in order: s[0] is after start, s[1] is the sheet opened after clicking the
		// still hidden Atakus shield, s[2] is after the unlock and the Atakus click, s[3] is the
		// sheet opened from Atakus's puppet, and s[4] is after switching to Gresh and back.
		string[] s = Screens(run);
		Assert.Contains("[sound] Book flip", s[0]);
		// Atakus's shield is hidden until the first league is completed: the click picks nothing.
		Assert.Contains("[label] Gresh", s[1]);
		Assert.Contains("[sound] Small Clang when clicking on shields 1", s[2]);
		Assert.Contains("[sound] Book flip", s[2]);
		Assert.Contains("[label] Atakus", s[3]);
		// The drop plays once per banner.
		Assert.Contains("Small Clang", s[4]);
		Assert.DoesNotContain("Book flip", s[4]);
		// The whole run's output is checked here, not only the screen prints.
		Assert.DoesNotContain("error:", run.output);
	}

	[Fact]
	public void CharacterSheetSpendsPointsAndBackSaves()
	{
		string save = Host.NewSave();
		// Three cheated wins give three unused points. Plus, plus, minus spends one point net, so
		// the sheet then shows strength 11 and two points left, while the saved stats hold the
		// single added point.
		Host.Result run = Host.Run(Wins(3) + On("SelectedGlatorian") + Screen
			+ Click("plus", 1) + Click("plus", 1) + Click("minus", 1) + Click("Back", 30)
			+ On("SelectedGlatorian") + Screen, save);
		string[] s = Screens(run);
		Assert.Contains("[label] Glatorian:\n[label] Gresh\n[label] League:\n[label] First league\n[label] Abilities [3]\n", s[0]);
		// Before anything is spent in this opening, the minus button is disabled while the plus
		// next to it is enabled.
		Assert.Contains("[button] (style: minus) (disabled)\n[button] (style: plus)\n", s[0]);
		Assert.Contains("[label] Fights won:\n[label] 3\n", s[0]);
		Assert.Contains("[label] Games lost:\n[label] 0\n", s[0]);
		Assert.Contains("Abilities [2]\n[button] Strength (tooltip: Power of your blows)\n[label] 11\n", s[1]);
		Assert.Contains("\"strength\":[\"int\",1]", Saved(save, "Gresh/GlatorianStats.json"));
		Assert.Contains("\"unusedStatPoints\":[\"int\",2]", Saved(save, "Gresh/GlatorianAvatarInfo.json"));
	}

	[Fact]
	public void PlusStopsAt40AndMinusOnlyUndoesThisOpening()
	{
		// Thirty plus clicks one frame apart, a one-frame pause and one more click; the asserts
		// below expect strength capped at 40 and the surplus moved on to toughness.
		Host.Result run = Host.Run(Wins(25) + On("SelectedGlatorian")
			+ string.Concat(Enumerable.Repeat(Click("plus", 1), 30)) + "frames 1\n" + Click("plus") + Screen + Click("Back", 30)
			+ On("SelectedGlatorian") + Screen);
		string[] s = Screens(run);
		// Strength reached 40, so the next plus goes to toughness.
		Assert.Contains("[label] 40\n[button] Toughness (tooltip: Endurance against blows)\n[label] 10\n", s[0]);
		// Strength's plus is disabled at the cap while its minus stays enabled; toughness, which
		// took a point in this opening, has both buttons enabled.
		Assert.Contains("[button] (style: plus) (disabled)\n[button] (style: minus)\n[button] (style: plus)\n[button] (style: minus)\n", s[0]);
		Assert.Contains("Abilities [14]", s[1]);
		// In a fresh opening nothing has been spent yet, so four minus buttons are expected to be
		// disabled: points spent before Back can no longer be taken back.
		Assert.Equal(4, s[1].Split("(style: minus) (disabled)").Length - 1);
	}

	[Fact]
	public void ExitMenuOpensEachGame()
	{
		// Escape opens the pause menu, Give up ends the fight, and the 300-frame wait lets the end
		// screen appear before Exit. In the first use the Replace turns "click Exit\nframes 60\n"
		// into "click Exit\nscreen\nframes 60\n", so the screen is printed before the wait and
		// s[5] still shows the end screen.
		string forfeit = "press Escape\nframes 5\n" + Click("Give up", 300) + Click("Exit", 60);
		Host.Result run = Host.Run(Wins(1) + On("ExitGate") + Click("Back", 30) + Screen
			+ On("ExitGate") + Click("Visit the camp", 60) + Screen + On("ShowRoomGate", 200) + Click("OK", 30)
			+ On("ExitGate") + Click("Arena fight", 5) + Screen + Click("Berix") + Screen + Click("Challenge", 200) + Screen + forfeit.Replace("Exit", "Exit\nscreen")
			+ On("ExitGate") + Click("Arena fight", 5) + Click("Challenge", 200) + Screen + forfeit
			+ On("ExitGate") + Click("Spike game", 6300) + Screen + Click("Exit", 60)
			+ On("ExitGate") + Click("Spike game", 60) + Screen);
		// The screens in order: s[0] is after Back in the exit menu, s[1] the camp entrance, s[2]
		// the league chooser, s[3] the chooser after clicking Berix, s[4] the first fight, s[5]
		// the end screen, s[6] the second fight, s[7] the spike tutorial printed 6300 frames after
		// its click, and s[8] the spike arena.
		string[] s = Screens(run);
		// Back in the exit menu leaves no button drawn on the showroom's screen.
		Assert.DoesNotContain("[button]", s[0]);
		Assert.Contains("scene Entrance", s[1]);
		Assert.Contains("[label] FIRST LEAGUE\n", s[2]);
		Assert.Contains("[label] FIFTH LEAGUE (disabled)", s[2]);
		Assert.Contains("(image: AtakusShield) (disabled)", s[2]);
		// Metus, next after the beaten Berix, is selected; Berix can be picked again.
		Assert.Contains("[button] (tooltip: Metus) (image: MetusShield) (tint 1 0.8 0.2)\n[button] (tooltip: Berix) (image: BerixShield) (tint 0.75 0.75 0.75)\n", s[2]);
		// Clicking Berix swaps the tints: the chosen shield takes 1 0.8 0.2 and the other one 0.75
		// 0.75 0.75.
		Assert.Contains("[button] (tooltip: Metus) (image: MetusShield) (tint 0.75 0.75 0.75)\n[button] (tooltip: Berix) (image: BerixShield) (tint 1 0.8 0.2)\n", s[3]);
		Assert.Contains("scene FightTutorial", s[4]);
		Assert.Contains("[label] Berix won!", s[5]);
		Assert.Contains("scene FightArena", s[6]);
		Assert.Contains("scene SpikeTutorial", s[7]);
		Assert.Contains("scene SpikeArena", s[8]);
	}

	[Fact]
	public void AwardsScreenListsEveryAwardSortedWithTheCount()
	{
		Host.Result run = Host.Run(Wins(6) + Reenter + Click("OK", 30) + On("AwardBanner") + Screen + Click("Back", 30) + Screen);
		string[] s = Screens(run);
		// Only lines starting with "[box]" are award entries; all 18 must be listed, whether
		// unlocked or not.
		string[] awards = s[0].Split('\n').Where(l => l.StartsWith("[box]")).ToArray();
		Assert.Contains("[label] Your collection (4/18)", s[0]);
		Assert.Equal(18, awards.Length);
		// Five wins against five opponents of the first league add up to the three the rival needs.
		Assert.Contains("[box] Rival (tooltip: Win 3 fights in one league.) (image: AwardFight) (tint 0.75 0.75 0.75)", s[0]);
		Assert.StartsWith("[box] Champion (tooltip: Win the fifth league.) (image: AwardChampion) (tint 0.3 0.3 0.3)", awards[0]);
		Assert.StartsWith("[box] First league medal (tooltip: Win the first league.) (image: AwardMedal) (tint 0.25 0.25 0.25)", awards[1]);
		Assert.EndsWith("[box] Collector (tooltip: Unlock 8 awards.) (image: AwardCollector) (tint 0.3 0.3 0.3)", awards[17]);
		// Locked entries here end with tint 0.3 0.3 0.3, so the entries without that tint must
		// match the 4 in "(4/18)".
		Assert.Equal(4, awards.Count(a => !a.EndsWith("(tint 0.3 0.3 0.3)")));
		Assert.DoesNotContain("[box]", s[1]);
	}

	[Fact]
	public void NewAwardsAreAnnouncedOnceAndChampionRollsTheCredits()
	{
		// Reenter after one win runs the showroom's Start again, which shows the announcement in
		// s[0]. After OK, s[1] shows the particle burst, and a second Reenter (s[2]) must not
		// announce the same award again.
		Host.Result one = Host.Run(Wins(1) + Reenter + Screen + Click("OK", 30) + Screen + Reenter + Screen);
		string[] s = Screens(one);
		Assert.Contains("[label] Congratulations\n[label] You unlocked a new award!\n[button] OK", s[0]);
		Assert.Contains("[burst] AwardParticles", s[1]);
		Assert.Contains("scene ShowRoom", s[1]);
		Assert.DoesNotContain("Congratulations", s[2]);

		Host.Result all = Host.Run(Wins(25) + Reenter + Screen + Click("OK", 100) + Screen);
		s = Screens(all);
		// Twenty-five cheated wins unlock seven awards that are announced together; the screen
		// after OK is the Credits scene, still showing the award burst.
		Assert.Contains("[label] You unlocked 7 new awards!", s[0]);
		// The avatar's banner and each beaten opponent's drop once: 1 + 5.
		Assert.Equal(6, s[0].Split("[sound] Book flip").Length - 1);
		Assert.Contains("scene Credits", s[1]);
		Assert.Contains("[burst] AwardParticles", s[1]);
	}

	[Fact]
	public void OptionsEditCancelCloseAndSave()
	{
		string save = Host.NewSave();
		Host.Result run = Host.Run("frames 10\n" + Unlock("74R1XR") + On("AtakusShield") + On("BigShield")
			+ "slide Quality 1\nslide Volume 0.5\nframes 2\n" + Click("Z") + Screen + "press A\nframes 3\n" + Click("Cancel", 30)
			+ On("BigShield") + Screen + "slide Quality 1\nframes 1\n" + Click("Z") + "press X\nframes 3\n" + Click("Close", 30)
			+ On("BigShield") + Screen + Click("Credits", 100) + Screen, save);
		string[] s = Screens(run);
		// While the options wait for a new key, the Z button is disabled and a prompt with a
		// Cancel button is shown.
		Assert.Contains("[button] Z (disabled)", s[0]);
		Assert.Contains("[label] Press a key for Light attack / Pass or switch player\n[button] Cancel", s[0]);
		// After Cancel, quality is back at 3 and the key at Z, yet the volume slider still reads
		// 0.5.
		Assert.Contains("[slider 3 in 0..5]\n", s[1]);
		Assert.Contains("[slider 0.5 in 0..1]\n", s[1]);
		Assert.Contains("[button] Z\n", s[1]);
		// s[2] follows Close, so the second quality change and the X binding are both kept.
		Assert.Contains("[slider 1 in 0..5]\n", s[2]);
		Assert.Contains("[button] X\n[label] Light attack", s[2]);
		Assert.Contains("scene Credits", s[3]);
		// Closing saved the avatar chosen after the unlock's save.
		Assert.Contains("\"avatar\":[\"GlatorianID, Game\",\"Atakus\"]", Saved(save, "PlayerProfile.json"));
		// The next start loads the options in use and the volume.
		string next = Screens(Host.Run("frames 10\n" + On("BigShield") + Screen, save))[0];
		Assert.Contains("[slider 1 in 0..5]\n", next);
		Assert.Contains("[slider 0.5 in 0..1]\n", next);
		Assert.Contains("[button] X\n[label] Light attack", next);
	}

	[Fact]
	public void TutorialSwitchesPicturesAndOpensAgain()
	{
		Host.Result run = Host.Run("frames 10\n" + On("TutorialShield") + Screen + Click("Spike game") + Screen
			+ Click("Arena fight") + Screen + Click("Back", 30) + Screen + On("TutorialShield") + Screen);
		// The screens in order: s[0] is the keyboard picture on opening, s[1] the spike picture,
		// s[2] the fight picture, s[3] is after Back with no picture at all, and s[4] is the
		// reopened tutorial, which starts on the keyboard picture again.
		string[] s = Screens(run);
		Assert.Contains("[texture] KeyboardTutorial", s[0]);
		Assert.Contains("[texture] SpikeTutorial", s[1]);
		Assert.Contains("[texture] FightTutorial", s[2]);
		Assert.DoesNotContain("[texture]", s[3]);
		Assert.Contains("[texture] KeyboardTutorial", s[4]);
	}

	[Fact]
	public void UnlockCodesSetTheirLeagueAndOthersJustClose()
	{
		string save = Host.NewSave();
		Host.Result run = Host.Run("frames 10\n" + Unlock("nonsense") + Screen + Unlock("", "Return") + Screen
			+ On("ShieldColumn") + Screen + Click("Close", 30) + Screen
			+ Unlock("5r30n4", "KeypadEnter") + On("BerixShield") + On("SelectedGlatorian") + Screen + Click("Back", 30)
			+ Unlock("m41umz", "KeypadEnter") + On("BerixShield") + On("SelectedGlatorian") + Screen + Click("Back", 30)
			+ On("ShieldColumn") + "type 57R4KK\n" + Click("Activate", 30), save);
		string[] s = Screens(run);
		// A wrong code (s[0]) and an empty one (s[1]) both leave the code field closed; the column
		// click alone opens it (s[2]), and Close shuts it again (s[3]).
		Assert.DoesNotContain("[field]", s[0]);
		Assert.DoesNotContain("[field]", s[1]);
		Assert.Contains("[label] Enter a code to unlock a league:\n[field] (name: TextField)\n[button] Activate\n[button] Close", s[2]);
		Assert.DoesNotContain("[field]", s[3]);
		// The all-leagues code works only in the editor.
		Assert.Contains("[label] Gresh", s[4]);
		Assert.Contains("[label] Berix", s[5]);
		// The two codes confirmed with KeypadEnter leave league two and league three entries in
		// InfoController.json; no LEAGUE_ONE entry is written in this run.
		string info = Saved(save, "InfoController.json");
		Assert.Contains("LeagueLEAGUE_TWO completed", info);
		Assert.Contains("LeagueLEAGUE_THREE completed", info);
		Assert.DoesNotContain("LeagueLEAGUE_ONE", info);
	}
}
