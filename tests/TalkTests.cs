using System.IO;
using Xunit;

/// <summary>
/// The talk scene (Entrance, from the showroom's exit gate) and the image effects.
/// </summary>
public class TalkTests
{
	const string enter = "frames 10\nmouseon ExitGate\nmouseclick\nframes 5\nclick Visit the camp\nframes 100\n";
	// A ground point a step in front of Tarduk, and a point of the sky.
	const string nearTarduk = "mouse 627 385\n", sky = "mouse 512 740\n";
	const string tardukSays = "[label] Train hard and you will win.";

	static string[] Screens(Host.Result run)
	{
		Assert.DoesNotContain("Exception", run.log);
		return run.output.Split("--- screen ");
	}

	[Fact]
	public void ClickingTheGroundWalksThePlayerThere()
	{
		// Next to Tarduk, a click on him talks at once; from the start it takes a walk (see below).
		string[] s = Screens(Host.Run(enter + nearTarduk + "mouseclick\nframes 250\nmouseon Tarduk\nmouseclick\nframes 5\nscreen\n"));
		Assert.Contains(tardukSays, s[1]);
	}

	[Fact]
	public void ClickingTheAgentWalksUpTalksAndTheTalkCountsForTheAward()
	{
		string save = Host.NewSave();
		string[] s = Screens(Host.Run(enter + "mouseon Tarduk\nmouseclick\nframes 5\nscreen\nframes 300\nscreen\nclick OK\nframes 30\n"
			+ "mouseon ShowRoomGate\nmouseclick\nframes 150\nscreen\n", save));
		Assert.DoesNotContain(tardukSays, s[1]);
		Assert.Contains("[label] Tarduk\n" + tardukSays + "\n[button] OK", s[2]);
		Assert.Contains("scene ShowRoom", s[3]);
		Assert.Contains("You unlocked a new award!", s[3]);
		Assert.Contains("\"NPC_Speak_Tarduk\":[\"float\",1]", File.ReadAllText(Path.Combine(save, "SaveGame", "InfoController.json")));
		Assert.Contains("Talker_Unlocked", File.ReadAllText(Path.Combine(save, "SaveGame", "AwardController.json")));
	}

	[Fact]
	public void ClickingTheGateLoadsTheShowroom()
	{
		string[] s = Screens(Host.Run(enter + "screen\nmouseon ShowRoomGate\nmouseclick\nframes 150\nscreen\n"));
		Assert.Contains("scene Entrance", s[1]);
		Assert.Contains("scene ShowRoom", s[2]);
	}

	[Fact]
	public void ClickingOutsideTheWalkableAreaDoesNothing()
	{
		// The player stays next to Tarduk, so a click on him still talks at once.
		string[] s = Screens(Host.Run(enter + nearTarduk + "mouseclick\nframes 250\n" + sky + "mouseclick\nframes 250\nmouseon Tarduk\nmouseclick\nframes 5\nscreen\n"));
		Assert.Contains(tardukSays, s[1]);
	}

	[Fact]
	public void TheSoftwareCursorShowsWhatAClickWouldDo()
	{
		string[] s = Screens(Host.Run(enter + "mouseon Tarduk\nframes 1\nscreen\nmouseon ShowRoomGate\nframes 1\nscreen\n" + nearTarduk + "frames 1\nscreen\n"
			+ sky + "frames 1\nscreen\nmouseon Tarduk\nmouseclick\nframes 300\nscreen\n"));
		Assert.Contains("[texture] CursorTalk 32x32", s[1]);
		Assert.Contains("[texture] CursorChangeScene 32x32", s[2]);
		Assert.Contains("[texture] CursorWalk 32x32", s[3]);
		Assert.Contains("[texture] CursorUnavailable 32x32", s[4]);
		// The talk window is up: the default cursor over it.
		Assert.Contains(tardukSays, s[5]);
		Assert.Contains("[texture] CursorDefault 32x32", s[5]);
	}

	[Fact]
	public void ClicksDuringTheFadeOrBegunUnderAWindowDoNotCount()
	{
		// A click on the gate while the scene fades in; then a press under the talk window, let go on the gate after it closed.
		string[] s = Screens(Host.Run(enter.Replace("frames 100", "frames 30") + "mouseon ShowRoomGate\nmouseclick\nframes 150\n"
			+ "mouseon Tarduk\nmouseclick\nframes 300\nscreen\nmouseon ShowRoomGate\nmousedown\nframes 2\nclick OK\nframes 60\nmouseup\nframes 150\nscreen\n"));
		Assert.Contains(tardukSays, s[1]);
		Assert.Contains("scene Entrance", s[2]);
		Assert.DoesNotContain(tardukSays, s[2]);
	}

	[Fact]
	public void ImageEffectsAddedToTheCameraBlitEachFrameInTurn()
	{
		string[] s = Screens(Host.Run("frames 10\neffect Sepia Tone\neffect Twirl\neffect Vortex\neffect Bloom\nframes 2\nscreen\n"));
		Assert.Equal("error: no image effect named 'Bloom'\n", s[0]);
		Assert.Contains("[blit] Main Camera -> Main Camera effect (Sepia Tone)\n"
			+ "[blit] Main Camera effect -> Main Camera (Twirl _CenterRadius=(0.5, 0.5, 3, 3) _Angle=0.873)\n"
			+ "[blit] Main Camera -> Main Camera effect (Vortex _CenterRadius=(0.5, 0.5, 3, 3) _Angle=0.873)\n", s[1]);
	}
}
