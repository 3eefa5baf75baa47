/*
 * Runs two scripts alone in the player and checks that the widget under the mouse lights up and
 * dims on leaving, and that a pad axis is logged from its frame.
 */
using Xunit;

public class ZentaLixJobTests
{
	[Fact]
	public void TestMCManagerLightsTheWidgetUnderTheMouseAndDimsItOnLeaving()
	{
		// The outer widget's pivot is at (250, 50) from the top left of the 1280x720 screen.
		string output = Player.Run( "--script ZentaLix.TestMCManager", "2 mouse 250 670\n2 dump\n3 mouse 1200 20\n3 dump\n" );
		// Index 1 follows the first dump marker, index 2 the second.
		string[] dumps = output.Split( "dump\n" );
		// Mouse y 670 from the bottom is 50 from the top, on the outer pivot.
		Assert.Contains( "    cavalry 250,-50,0 renderer:on color:1,1,1,1\n      cavalry 250,-250,0 renderer:on color:0.5,0.5,0.5,1", dumps[ 1 ] );
		Assert.Contains( "    cavalry 250,-50,0 renderer:on color:0.5,0.5,0.5,1", dumps[ 2 ] );
	}

	[Fact]
	public void TestPadScriptLogsTheAxisFromTheFrameItIsSet()
	{
		string output = Player.Run( "--script TestPadScript", "2 axis GPadHorizontal 0.5\n" );
		Assert.Equal( "[1] GPadHorizontal : 0\n[2] GPadHorizontal : 0.5\n", output );
	}
}
