/*
 * Drives the host through the exit gate into the showroom, then checks the printed screen and log.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void ShowRoomStartsAndPrintsItsScreen()
	{
		Host.Result run = Host.Run("frames 10\nmouseon ExitGate\nmouseclick\nframes 5\nscreen\n");
		// The script's 10 and 5 frames put this printout at frame 15.
		Assert.Contains("--- screen (frame 15, scene ShowRoom) ---", run.output);
		Assert.Contains("(image: Spikeball)", run.lastScreen);
		Assert.DoesNotContain("Exception", run.log);
	}
}
