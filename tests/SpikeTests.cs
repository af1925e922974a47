using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The spike game through the host: from the showroom's Spike button (first the tutorial, where
/// the AI stands still, then the arena) to the outcome and back. Seed 1 keeps the runs the same.
/// </summary>
public class SpikeTests
{
	const string Tutorial = "editor\nframes 10\nmouseon ExitGate\nmouseclick\nframes 5\nclick Spike game\n";
	// Forfeits the tutorial, returns to the showroom and enters the arena (AI on).
	const string Arena = Tutorial + "frames 250\npress Escape\nframes 2\nclick Give up\nframes 3\nclick Exit\nframes 100\n"
		+ "mouseon ExitGate\nmouseclick\nframes 5\nclick Spike game\n";
	// The dropped ball bounces to (7.8, -5.4): the captain runs there and catches it (frame 368).
	const string Catch = Tutorial + "frames 250\nhold LeftArrow\nframes 45\nrelease LeftArrow\nhold UpArrow\nframes 60\n"
		+ "release UpArrow\nframes 5\n";
	// Runs near team2's goal (frame 410, 1:55:70 left); shooting there scores in about 33 frames.
	const string NearGoal = Catch + "hold UpArrow\nhold RightArrow\nframes 30\nrelease UpArrow\nrelease RightArrow\nframes 5\n";
	// Shoots: 1:0, the ball then drops at team2's captain.
	const string Goal = NearGoal + "press V\n";

	static Host.Result Run(string script, string save = null)
	{
		Host.Result run = Host.Run(script, save);
		Assert.DoesNotContain("Exception", run.log);
		return run;
	}

	static string Avatar(string save)
	{
		return File.ReadAllText(Path.Combine(save, "SaveGame", "Gresh", "GlatorianAvatarInfo.json"));
	}

	static string Screens(Host.Result run, int n)
	{
		return Regex.Split(run.output, "(?=--- screen)")[n];
	}

	// The row of the AI panel that holds the ball: "ball" is drawn right before it.
	static void AssertHolder(string screen, string row)
	{
		Assert.Contains("[label] ball\n[label] " + row, screen.Replace("\r", ""));
	}

	[Fact]
	public void CountdownThenScoreboardWithScoresAndRunningTime()
	{
		Host.Result run = Run(Tutorial + "frames 60\nscreen\nframes 100\nscreen\nframes 100\nscreen\n");
		Assert.Contains("scene SpikeTutorial", Screens(run, 1));
		Assert.Contains("[label] 2:00:00\n[label] 2:00:00\n[label] 2\n", Screens(run, 1));
		Assert.Contains("[label] Play!", Screens(run, 2));
		Assert.Contains("[texture] ScoreBoard 320x64\n[label] 0\n[label] 0\n[label] 0\n[label] 0\n[label] 1:58:", Screens(run, 3));
		Assert.DoesNotContain("Play!", Screens(run, 3));
	}

	[Fact]
	public void ArrowKeysSteerTheCaptainOntoTheBall()
	{
		// Without steering nobody gets the ball; steering up-left through the camera catches it.
		Assert.DoesNotContain("[label] ball", Run(Tutorial + "frames 336\nscreen\n").lastScreen);
		AssertHolder(Run(Catch + "screen\n").lastScreen, "Team1 #0: HUMAN");
	}

	[Fact]
	public void Action1PassesWhenHoldingAndSwitchesFighterOtherwise()
	{
		// The pass leaves team1's captain and is caught by a teammate, who is now steered.
		AssertHolder(Run(Catch + "press Z\nframes 100\nscreen\n").lastScreen, "Team1 #2: HUMAN");
		// After running away from the loose ball, Z hands control to the nearer Team1 #1; the
		// captain gets its AI back.
		string screen = Run(Tutorial + "frames 250\nhold DownArrow\nframes 20\nrelease DownArrow\nframes 60\npress Z\nframes 2\nscreen\n").lastScreen;
		Assert.Contains("[label] Team1 #0: IDLE\n[label] Team1 #1: HUMAN", screen);
	}

	[Fact]
	public void Action4ShootsAtTheGoalAndTacklesWithVotes()
	{
		Host.Result run = Run(Goal + "frames 60\nscreen\n");
		Assert.Contains("[label] 1\n[label] 1\n[label] 0\n[label] 0\n", run.lastScreen);
		// Then tackles team2's captain: two more presses are votes for the attacker.
		string tackle = Goal + "frames 200\nhold UpArrow\nframes 52\nrelease UpArrow\npress V\nframes 2\n";
		run = Run(tackle + "press V\nframes 2\npress V\nframes 2\nscreen\nframes 80\nscreen\n");
		Assert.Contains("[slider 0.239 in -1..1]", Screens(run, 1));
		AssertHolder(Screens(run, 2), "Team1 #0: HUMAN");
		// Without votes the progress stays 0 and the defender keeps the ball.
		AssertHolder(Run(tackle + "frames 84\nscreen\n").lastScreen, "Team2 #0: HUMAN");
	}

	[Fact]
	public void AiMovesPassesShootsAndTacklesTheHolder()
	{
		// At frame 720 team2's captain tackles the player's fighter (game time frozen, slider
		// shown); pressing V for the defender wins the ball back, not pressing loses it.
		// At the kickoff the player's captain is steered, not driven by its AI.
		Host.Result run = Run(Arena + "frames 200\nscreen\nframes 85\nscreen\nframes 80\nscreen\nframes 300\nscreen\n");
		Assert.Contains("[label] Team1 #0: HUMAN", Screens(run, 1));
		string tackle = Screens(run, 2);
		Assert.Contains("[slider", tackle);
		Assert.Contains("[label] Team2 #0: TACKLE", tackle);
		Assert.Contains("[label] Team1 #0: MOVE_TO_NEAR_PASS", tackle);
		Assert.Contains("[label] Team2 #1: INTERRUPT_SHOT", tackle);
		AssertHolder(Screens(run, 3), "Team2 #0");
		Assert.Contains("[texture] ScoreBoard 320x64\n[label] 0\n[label] 0\n[label] 1\n[label] 1\n", run.lastScreen);

		string votes = "";
		for (int i = 0; i < 30; i++)
			votes += "press V\nframes 2\n";
		run = Run(Arena + "frames 285\n" + votes + "frames 20\nscreen\n");
		AssertHolder(run.lastScreen, "Team1 #2: HUMAN");
		Assert.Contains("[label] Team2 #0: STUNNED", run.lastScreen);
	}

	[Fact]
	public void AfterAGoalTheTeamsResetAndTheBallDropsAtTheConcedingCaptain()
	{
		Host.Result run = Run(Goal + "frames 60\nscreen\nframes 100\nscreen\nframes 60\nscreen\n");
		Assert.Contains("[label] 1:54:94\n[label] 1:54:94\n[label] 2\n", Screens(run, 1));
		Assert.Contains("[label] 1:54:94\n[label] 1:54:94\n[label] Play!", Screens(run, 2));
		AssertHolder(run.lastScreen, "Team2 #0: HUMAN");
	}

	[Fact]
	public void TimeUpShowsTheWinRecordsAndSavesItAndExitGoesToTheShowRoom()
	{
		string save = Host.NewSave();
		Host.Result run = Run(Goal + "frames 6000\nscreen\nclick Exit\nframes 100\nscreen\n", save);
		Assert.Contains("[label] 0:00:00\n[label] You won!\n[button] (tooltip: Exit)", Screens(run, 1));
		// Back in the showroom the win unlocks awards.
		Assert.Contains("scene ShowRoom) ---\n[label] Congratulations\n[label] You unlocked 2 new awards!", run.lastScreen);
		Assert.Contains("\"spikesWon\":[\"int\",1]", Avatar(save));
		Assert.Contains("\"spikesLost\":[\"int\",0]", Avatar(save));
		// A shot still in the air at time up scores nothing: one draw, shown and recorded once.
		save = Host.NewSave();
		run = Run(NearGoal + "frames 5764\npress V\nframes 300\nscreen\n", save);
		Assert.Contains("[label] 0:00:00\n[label] Draw!\n[button] (tooltip: Exit) (image: Exit)\n[sound]", run.lastScreen);
		Assert.Contains("\"spikesDraw\":[\"int\",1]", Avatar(save));
		Assert.Contains("\"spikesWon\":[\"int\",0]", Avatar(save));
	}

	[Fact]
	public void PauseContinuesAndForfeitIsALoss()
	{
		string save = Host.NewSave();
		Host.Result run = Run(Tutorial + "frames 250\npress Escape\nframes 50\nscreen\nclick Continue\nframes 50\nscreen\n"
			+ "press Escape\nframes 2\nclick Give up\nframes 3\nscreen\n", save);
		Assert.Contains("[label] 1:58:58 (disabled)\n[label] Paused\n[button] (tooltip: Continue) (image: Spikeball)\n[button] (tooltip: Give up)", Screens(run, 1));
		Assert.Contains("[label] 1:57:60\n", Screens(run, 2));
		Assert.Contains("[label] 0\n[label] 0\n[label] 1\n[label] 1\n[label] 1:57:58\n[label] 1:57:58\n[label] You lost!", run.lastScreen);
		Assert.Contains("\"spikesLost\":[\"int\",1]", Avatar(save));
	}

	[Fact]
	public void EditorPanelTogglesTheAiAndGetBallTakesIt()
	{
		// Team2's captain holds the dropped ball; Get ball (the first row's) takes it for Team1 #0.
		AssertHolder(Run(Goal + "frames 220\nclick Get ball\nframes 2\nscreen\n").lastScreen, "Team1 #0: HUMAN");
		// With the AI toggled on, the captain left by a switch plays on its own.
		string switchAway = "frames 250\nhold DownArrow\nframes 20\nrelease DownArrow\nframes 60\n";
		string screen = Run(Tutorial + switchAway + "click AI enabled\nframes 1\npress Z\nframes 2\nscreen\n").lastScreen;
		Assert.Contains("[toggle on] AI enabled", screen);
		Assert.Contains("[label] Team1 #0: MOVE_TO_NEAR_PASS", screen);
	}
}
