using System.Collections.Generic;
using System.IO;
using Transcripted.save;
using Xunit;

/// <summary>The game starts from the launcher, its menu is driven with the mouse and with a pad, the Steam
/// launcher's language reaches the menus, and sound and music follow the volume levels. The screen is 1920x1080
/// (the desktop resolution), so the main menu's items stand at the pixels below (origin bottom left).</summary>
public class StartTests
{
	private const string MainMenuItems = "NEW_GAME OPTIONS PROFILES CHALLENGES HOW_TO_PLAY EXTRAS QUIT";

	private static void AssertMainMenu( string p_dump )
	{
		foreach ( string item in MainMenuItems.Split( ' ' ) ) Assert.Contains( "      " + item + " ", p_dump );
	}

	[Fact]
	public void TheLauncherLoadsTheAssetsInThreeStepsAndOpensTheFirstRunMainMenu()
	{
		string output = Player.Run( "", "900 dump\n" );
		int step0 = output.IndexOf( "AssetManager Loading step : 0" ), step1 = output.IndexOf( "AssetManager Loading step : 1" );
		int step2 = output.IndexOf( "AssetManager Loading step : 2" ), menu = output.IndexOf( "START MAIN MENU" );
		Assert.True( 0 < step0 && step0 < step1 && step1 < step2 && step2 < menu, output );
		Assert.DoesNotContain( "Exception", output );
		string dump = Player.Dump( output, 900 );
		AssertMainMenu( dump );
		Assert.DoesNotContain( "CONTINUE", dump );
	}

	[Fact]
	public void EachMainMenuItemClickedOpensItsPageAndBackReturns()
	{
		// item, its pixel, a part only its page shows, that page's BACK pixel
		string[][] pages = {
			new[] { "640 680", "      START ", "470 260" }, new[] { "1040 680", "      APPLY ", "1320 240" },
			new[] { "640 560", "      SLOT1 ", "470 240" }, new[] { "1040 560", "      START_CHALLENGE ", "470 240" },
			new[] { "640 440", "guiPad_layout ", "470 240" }, new[] { "1040 440", "      Credits ", "470 240" } };
		string input = "";
		for ( int i = 0, f = 900; i < pages.Length; i++, f += 70 )
		{
			input += f + " mouse " + pages[ i ][ 0 ] + "\n" + ( f + 2 ) + " click\n" + ( f + 30 ) + " dump\n";
			input += ( f + 32 ) + " mouse " + pages[ i ][ 2 ] + "\n" + ( f + 34 ) + " click\n" + ( f + 60 ) + " dump\n";
		}
		string output = Player.Run( "", input );
		for ( int i = 0, f = 900; i < pages.Length; i++, f += 70 )
		{
			string page = Player.Dump( output, f + 30 );
			Assert.Contains( pages[ i ][ 1 ], page );
			Assert.DoesNotContain( "      QUIT ", page );
			Assert.Contains( "[" + ( f + 3 ) + "] audio: play MenuOpen volume 0.6", output );
			AssertMainMenu( Player.Dump( output, f + 60 ) );
		}
	}

	[Fact]
	public void APadOpensPagesCancelReturnsAndQuitSavesAndEnds()
	{
		string home = Player.NewHome( "Controller\tPAD\n" );
		// Focus starts on NEW_GAME; each push of the stick down moves it one item along the page's links.
		string input = "1 joystick Xbox 360 Controller\n900 button Valid\n930 dump\n935 button Cancel\n960 dump\n"
			+ "970 axis GPadVertical -1\n972 axis GPadVertical 0\n980 button Valid\n1010 dump\n1015 button Cancel\n"
			+ "1040 axis GPadVertical -1\n1042 axis GPadVertical 0\n1044 axis GPadVertical -1\n1046 axis GPadVertical 0\n"
			+ "1048 axis GPadVertical -1\n1050 axis GPadVertical 0\n1060 button Valid\n1100 dump\n";
		string output = Player.Run( "", input, home );
		Assert.Contains( "      START ", Player.Dump( output, 930 ) );
		AssertMainMenu( Player.Dump( output, 960 ) );
		Assert.Contains( "      SLOT1 ", Player.Dump( output, 1010 ) );
		Assert.EndsWith( "[1060] STEAM CLEANUP DONE!\nAlienFX: StopLightFX\n", output );
		// The new global save was written once at the start, then once more by QUIT.
		string saves = Path.Combine( home, "Application Support", "Transcripted", "Saves", "Set0" );
		Assert.Equal( 2, GlobalSave.Load( Path.Combine( saves, System.Environment.UserName + "_Save.cjc" ) ).saveNum );
	}

	[Fact]
	public void TheSteamLanguageGivesTheMenuTextsAndWithoutSteamEnglish()
	{
		// The profile page logs one of its texts.
		string input = "900 mouse 640 560\n902 click\n904 quit\n";
		Dictionary<string, string> french = new Dictionary<string, string> { { "STEAM_STUB_LANGUAGE", "french" } };
		Assert.Contains( "[903] PROFILE DEBUG :  Choisir\n", Player.Run( "", input, null, french ) );
		french[ "STEAM_STUB" ] = "off";
		Assert.Contains( "[903] PROFILE DEBUG :  Select\n", Player.Run( "", input, null, french ) );
	}

	[Fact]
	public void TheMenuMusicAndTheClickEffectPlayAtThePlayerPrefsLevels()
	{
		string home = Player.NewHome( "music_volume_level\t2\nsound_volume_level\t5\n" );
		string output = Player.Run( "", "900 mouse 640 560\n902 click\n904 quit\n", home );
		// Music: base 0.8 times level 2 of 5; effects: base 1 times level 5 of 5.
		Assert.Matches( @"\[666\] audio: play \w+ volume 0.32\n\[666\] START MAIN MENU\n\[666\] audio: play MenuOpen volume 1\n", output );
		Assert.Contains( "[903] audio: play MenuOpen volume 1\n", output );
	}
}
