using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Transcripted;
using Transcripted.config;
using Transcripted.save;
using Xunit;

/// <summary>The menus that change things (new game, continue, options, profiles), run from the start with the
/// mouse on the 1920x1080 screen; a page item at (x, y) of its 1280x720 layout stands at pixel (320 + x, 900 - y).</summary>
public class MenuTests
{
	public const string Pad = "1 joystick Xbox 360 Controller\n";

	public static string Click( int p_frame, int p_x, int p_y )
	{
		return p_frame + " mouse " + p_x + " " + p_y + "\n" + ( p_frame + 2 ) + " click\n";
	}

	public static string SaveFile( string p_home, string p_name )
	{
		return Path.Combine( p_home, "Application Support", "Transcripted", "Saves", "Set0", System.Environment.UserName + "_" + p_name );
	}

	public static string Prefs( string p_home )
	{
		return File.ReadAllText( Path.Combine( p_home, ".unity_stub", "PlayerPrefs.txt" ) );
	}

	/// <summary>NEW_GAME, shooter easy, puzzle hard, START; a click 2 s into the intro skips it.</summary>
	public static string NewGame( string p_home )
	{
		string input = Click( 900, 640, 680 ) + Click( 930, 570, 610 ) + Click( 940, 1170, 390 ) + Click( 950, 960, 260 )
			+ "1090 mouse 100 100\n1100 click\n1200 click\n1240 quit\n";
		return Player.Run( "", input, p_home );
	}

	[Fact]
	public void NewGameStoresTheDifficultiesPlaysTheIntroAndStartsStoryLevelOne()
	{
		string home = Player.NewHome();
		string output = NewGame( home );
		Assert.Contains( "video: play Cinematic1\n", output );
		// The click at 1100 comes too early to skip; the one at 1200 skips, then the fade leads to level 1.
		int start = Player.FrameOf( output, "startGame Level : 1" );
		Assert.InRange( start, 1201, 1260 );
		AvatarConfSet slot = AvatarConfSet.Load( SaveFile( home, "Slot1.cjc" ) );
		Assert.True( slot.isDifficultySetted && slot.hasSeenCutscene[ 0 ] );
		Assert.Equal( DifficultySetting.EASY, slot.shootDifficulty );
		Assert.Equal( DifficultySetting.HARD, slot.puzzleDifficulty );
		GlobalSave global = GlobalSave.Load( SaveFile( home, "Save.cjc" ) );
		Assert.True( global.slot_isDifficultySetted[ 0 ] );
		Assert.Equal( DifficultySetting.HARD, global.slot_puzzleDifficulty[ 0 ] );
	}

	[Fact]
	public void ALaterStartOpensTheContinueMenuAndContinueStartsTheNextStoryLevel()
	{
		string home = Player.NewHome();
		NewGame( home );
		string output = Player.Run( "", "900 dump\n" + Click( 901, 640, 680 ) + "960 quit\n", home );
		Assert.Contains( "      CONTINUE 640,-400,", Player.Dump( output, 900 ) );
		Assert.InRange( Player.FrameOf( output, "startGame Level : 1" ), 904, 930 );
		Assert.DoesNotContain( "Cinematic1", output );
	}

	[Fact]
	public void OptionsApplyStoresTheStagedChangesAndASecondStartReadsThemBack()
	{
		string home = Player.NewHome();
		// Music up, sound down, quality down, windowed, resolution down, controller to pad, then APPLY.
		string input = Pad + Click( 900, 1040, 680 ) + Click( 920, 1320, 580 ) + Click( 930, 940, 495 ) + Click( 940, 940, 665 )
			+ Click( 950, 940, 325 ) + Click( 960, 940, 750 ) + Click( 970, 1320, 410 ) + "980 dump\n" + Click( 990, 940, 240 )
			+ "1020 dump\n";
		string output = Player.Run( "", input, home );
		Assert.Contains( "GUICamera 960,-540,", Player.Dump( output, 980 ) );
		Assert.Contains( "GUICamera 800,-450,", Player.Dump( output, 1020 ) );
		// The sound level applies at once: the main menu reopens with the new volume.
		Assert.Contains( "[994] audio: play MenuOpen volume 0.4\n", output );
		string prefs = Prefs( home );
		foreach ( string pref in new[] { "Quality\t3", "Quality_noise\t0", "music_volume_level\t6", "sound_volume_level\t2",
			"Controller\tPAD", "resWidth\t1600", "resHeight\t900", "isFullScreen\t0" } )
		{
			Assert.Contains( pref + "\n", prefs );
		}
		// With the pad, the page's BACK tile carries the pad's B icon. WINDOW_MODE toggled, Cancel, No: on the main menu
		// Cancel then asks nothing more, and Valid opens NEW_GAME.
		output = Player.Run( "", Pad + "900 axis GPadHorizontal 1\n902 axis GPadHorizontal 0\n910 button Valid\n940 dump\n"
			+ "940 axis GPadVertical 1\n942 axis GPadVertical 0\n950 button Valid\n960 button Cancel\n990 button Cancel\n"
			+ "1020 button Cancel\n1070 button Valid\n1100 dump\n", home );
		Assert.Single( Regex.Matches( output, "NewHintAvailable" ) );
		Assert.DoesNotContain( "Exception", output );
		Assert.Contains( "      START ", Player.Dump( output, 1100 ) );
		Assert.Matches( @"audio: play \w+ volume 0.96\n\[\d+\] START MAIN MENU\n\[\d+\] audio: play MenuOpen volume 0.4\n", output );
		string page = Player.Dump( output, 940 );
		Assert.Contains( "GUICamera 800,-450,", page );
		Assert.Contains( "      APPLY ", page );
		Assert.Matches( @"MenuHex_frontHex [\d,.-]+ renderer:on [^\n]+\n        MCE_xbox_B [\d,.-]+ renderer:on ", page );
		Assert.Contains( "Quality\t3\n", Prefs( home ) );
	}

	[Fact]
	public void OptionsBackAsksBeforeDroppingChangesAndTheAdvancedToggleStoresACustomQuality()
	{
		string home = Player.NewHome();
		// Quality down, BACK, No; then DISPLAY_ADVANCED, glow off, its BACK, BACK, Yes.
		string input = Click( 900, 1040, 680 ) + Click( 920, 940, 665 ) + Click( 930, 1320, 240 ) + "960 dump\n"
			+ Click( 970, 1043, 460 ) + "1000 dump\n" + Click( 1010, 1040, 680 ) + Click( 1030, 470, 240 ) + Click( 1050, 940, 750 )
			+ Click( 1060, 470, 240 ) + Click( 1080, 1320, 240 ) + Click( 1100, 877, 460 ) + "1150 dump\n";
		string output = Player.Run( "", input, home );
		Assert.Contains( "MCE_button_yes 877,-620,", Player.Dump( output, 960 ) );
		Assert.Contains( "      NEW_GAME ", Player.Dump( output, 1000 ) );
		Assert.Contains( "      NEW_GAME ", Player.Dump( output, 1150 ) );
		string prefs = Prefs( home );
		Assert.Contains( "Quality\t-1\nQuality_bloom\t0\nQuality_noise\t1\n", prefs );
		Player.Run( "", "700 quit\n", home );
		Assert.Equal( prefs, Prefs( home ) );
		// DISPLAY_ADVANCED, glow off, its BACK; DISPLAY_ADVANCED again left untouched keeps the glow off: BACK asks, Yes.
		home = Player.NewHome();
		Player.Run( "", Click( 900, 1040, 680 ) + Click( 920, 470, 240 ) + Click( 940, 940, 750 ) + Click( 950, 470, 240 ) + Click( 970, 470, 240 )
			+ Click( 990, 470, 240 ) + Click( 1010, 1320, 240 ) + Click( 1050, 877, 460 ) + "1100 quit\n", home );
		Assert.Contains( "Quality\t-2\nQuality_bloom\t0\n", Prefs( home ) );
	}

	[Fact]
	public void ProfilesSwitchToSlotTwoAndResetASlotThroughThePopup()
	{
		string home = Player.NewHome();
		NewGame( home );
		// PROFILES, SLOT2; PROFILES again, SLOT_RESET1, Yes.
		string input = Click( 900, 1040, 560 ) + "930 dump\n" + Click( 940, 470, 571 ) + "970 dump\n" + Click( 980, 640, 560 )
			+ "1010 dump\n" + Click( 1020, 1490, 676 ) + "1050 dump\n" + Click( 1060, 877, 460 ) + "1090 dump\n";
		string output = Player.Run( "", input, home );
		Assert.Matches( @"MCE_SaveSlot_BG [\d,.-]+ renderer:on color:[\d.,]+,1\n(.*\n){9}    MCE_SaveSlot_BG [^\n]+,0.4\n", Player.Dump( output, 930 ) );
		string menu = Player.Dump( output, 970 );
		Assert.Contains( "      NEW_GAME 640,-400,", menu );
		Assert.DoesNotContain( "CONTINUE", menu );
		Assert.Matches( @"MCE_SaveSlot_BG [^\n]+,0.4\n(.*\n){9}    MCE_SaveSlot_BG [\d,.-]+ renderer:on color:[\d.,]+,1\n", Player.Dump( output, 1010 ) );
		Assert.Contains( "MCE_button_yes 877,-620,", Player.Dump( output, 1050 ) );
		Assert.Contains( "      SLOT1 ", Player.Dump( output, 1090 ) );
		GlobalSave global = GlobalSave.Load( SaveFile( home, "Save.cjc" ) );
		Assert.Equal( 2, global.currentCampainSlot );
		Assert.Equal( new bool[ 4 ], global.slot_isDifficultySetted );
		Assert.False( AvatarConfSet.Load( SaveFile( home, "Slot1.cjc" ) ).isDifficultySetted );
		Assert.True( File.Exists( SaveFile( home, "Slot2.cjc" ) ) );
	}

	[Fact]
	public void IntroSubtitlesShowEachLineFromItsStartAndClearItAtItsEnd()
	{
		// The 1280-wide film is fitted to the 1920x1080 screen, and its subtitle line with it.
		string output = Player.Run( "", Click( 900, 640, 680 ) + Click( 930, 570, 610 ) + Click( 940, 1170, 390 ) + Click( 950, 960, 260 )
			+ "1080 dump\n1081 quit\n" );
		Assert.Contains( "\n    splashTF -400,-547.5,-1 renderer:on ", Player.Dump( output, 1080 ) );
		Play.Scene();
		Subtitles subs = new Subtitles();
		subs.addLine( "CUTSCENE_01_SENTENCE_01" );
		subs.addLine( "CUTSCENE_01_SENTENCE_02" );
		MethodInfo update = typeof( Subtitles ).GetMethod( "update", BindingFlags.NonPublic | BindingFlags.Instance );
		// The table times the lines 1.0-3.0 s and 3.4-5.4 s; each step is 1/8 s.
		List<string> changes = new List<string>();
		for ( int step = 1; step <= 50; step++ )
		{
			string state = update.Invoke( subs, new object[] { 0.125f } ).ToString();
			if ( state != "NO_UPDATE" && ( changes.Count == 0 || !changes[ changes.Count - 1 ].StartsWith( state ) ) )
			{
				changes.Add( state + " " + step + " " + ( state == "NEED_UPDATE" ? subs.currentText : "" ) );
			}
		}
		Assert.Equal( new[] { "NEED_UPDATE 8 Readings are off the scale.", "ALREADY_OFF 24 ", "NEED_UPDATE 28 It is learning from us.",
			"NO_SUB 44 " }, changes );
	}
}
