using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Transcripted.config;
using Xunit;

/// <summary>Story levels played by the player with recorded input scripts, each started on the
/// saves a play of the earlier levels left (tests/levels/after-storyN: the campaign's save files, Steam user and
/// PlayerPrefs; USER stands for the user's name in the save file names).</summary>
public class LevelTests
{
	public static string Data( string p_name, [CallerFilePath] string p_here = "" )
	{
		return Path.Combine( Path.GetDirectoryName( p_here ), "levels", p_name );
	}

	/// <summary>Runs the player on a copy of a saved home with an input script.</summary>
	public static string Replay( string p_home, string p_script, out string o_home )
	{
		o_home = Player.NewHome();
		string from = Data( p_home );
		foreach ( string file in Directory.GetFiles( from, "*", SearchOption.AllDirectories ) )
		{
			string to = Path.Combine( o_home, Path.GetRelativePath( from, file ).Replace( "USER_", Environment.UserName + "_" ) );
			Directory.CreateDirectory( Path.GetDirectoryName( to ) );
			File.Copy( file, to );
		}
		return Player.Run( "", p_script, o_home );
	}

	/// <summary>Runs the player on a copy of a saved home with one of the recorded scripts.</summary>
	private static string Play( string p_home, string p_script, out string o_home )
	{
		return Replay( p_home, File.ReadAllText( Data( p_script ) ), out o_home );
	}

	private static AvatarConfSet Campaign( string p_home )
	{
		return AvatarConfSet.Load( MenuTests.SaveFile( p_home, "Slot1.cjc" ) );
	}

	private static int Count( string p_output, string p_line )
	{
		return Regex.Matches( p_output, @"\] " + Regex.Escape( p_line ) + "\n" ).Count;
	}

	[Fact]
	public void Story2IsLostGivesTheGameOverPageWhoseDifficultyChangeAndContinueReplayItThenItIsWon()
	{
		string home;
		string output = Play( "after-story1", "story2-lost-then-won.txt", out home );
		Assert.Equal( DifficultySetting.MEDIUM, AvatarConfSet.Load( Data( "after-story1/Application Support/Transcripted/Saves/Set0/USER_Slot1.cjc" ) ).shootDifficulty );
		// Flown into the blobs: HP 0 ends the level, the failed popup shows, then the game-over page.
		Assert.Contains( "] audio: play PopUpLoss volume 0.6\n", output );
		Assert.Contains( "        popup_message ", Player.Dump( output, 3250 ) );
		string gameOver = Player.Dump( output, 3500 );
		Assert.Contains( "      CONTINUE 860,-480,", gameOver );
		Assert.Contains( "      CHANGE_DIFFICULTY 860,-610,", gameOver );
		Assert.Contains( "      DIFFICULTY_APPLY 960,-820,", Player.Dump( output, 3700 ) );
		// CONTINUE on Story2 starts it again straight away, at the difficulty now chosen.
		Assert.Equal( 2, Count( output, "startGame Level : 2" ) );
		// The replay wins: killed blobs drop cubes, cubes shot into the chain pop, the popup, then the score screen
		// with its six medals (this run's and the best).
		Assert.InRange( Count( output, "audio: play ZumaGrab volume 0.6" ), 10, 40 );
		Assert.InRange( Count( output, "audio: play ZumaPop volume 0.6" ), 10, 40 );
		Assert.Contains( "] End Level : Story2\n", output );
		Assert.Contains( "] audio: play PopUpWin volume 0.6\n", output );
		Assert.Contains( "] SCREEN_SCORE\n", output );
		Assert.Equal( 6, Regex.Matches( Player.Dump( output, 9500 ), "\n    medals_rating " ).Count );
		AvatarConfSet saved = Campaign( home );
		Assert.Equal( DifficultySetting.EASY, saved.shootDifficulty );
		Assert.Equal( DifficultySetting.EASY, saved.puzzleDifficulty );
		Assert.Equal( 2, saved.storyLevelCompleted );
		Assert.True( saved.levelStoryStates[ "Story2" ].completed );
		Assert.Equal( 3, saved.levelStoryStates[ "Story2" ].bestScores.Count );
		// Research points: 165 before, the pops' score and the medals' rewards after.
		Assert.InRange( saved.researchPoints, 10000, 40000 );
	}

	[Fact]
	public void Story5IsWonOnceBothSwitchesLetTheBossInAndCubesPopTheRailRoundIt()
	{
		string home;
		string output = Play( "after-story4", "story5-boss.txt", out home );
		Assert.Equal( 2, Count( output, "Transcripted.ships.Switch intercept DNA CUBE" ) );
		Assert.Contains( "] audio: play boss_coming volume 0.6\n", output );
		Assert.Contains( "] End Level : Story5\n", output );
		Assert.Contains( "] SCREEN_SCORE\n", output );
		AvatarConfSet saved = Campaign( home );
		Assert.Equal( 5, saved.storyLevelCompleted );
		Assert.True( saved.levelStoryStates[ "Story5" ].completed );
	}

	[Fact]
	public void Story11IsWonWhenItsTimerRunsOutBeforeTheSuicidesFillTheGauge()
	{
		string home;
		string output = Play( "after-story10", "story11-defence.txt", out home );
		int start = Player.FrameOf( output, "startGame Level : 11" ), end = Player.FrameOf( output, "End Level : Story11" );
		// 240 one-second ticks of 60 frames, counted from the level's start.
		Assert.InRange( end - start, 240 * 60, 240 * 60 + 600 );
		Assert.Contains( "] SCREEN_SCORE\n", output );
		AvatarConfSet saved = Campaign( home );
		Assert.Equal( 11, saved.storyLevelCompleted );
		Assert.True( saved.levelStoryStates[ "Story11" ].completed );
	}

	[Fact]
	public void Story11LostGoesFromTheGameOverPageThroughTheBriefingToTheSameLevel()
	{
		string home;
		string output = Play( "after-story10", "story11-lost.txt", out home );
		// After the failed popup, CONTINUE opens the briefing, whose CONTINUE starts the same level again.
		string after = output.Substring( output.IndexOf( "] audio: play PopUpLoss volume 0.6\n" ) );
		int briefing = after.IndexOf( "] playDialog : BRIEF_LEVEL_11_STEP_01_SENTENCE_01\n" );
		Assert.InRange( briefing, 0, after.IndexOf( "] Continue Story : 11\n" ) );
		Assert.InRange( after.IndexOf( "] Continue Story : 11\n" ), 0, after.IndexOf( "] startGame Level : 11\n" ) );
		Assert.Equal( 2, Count( output, "startGame Level : 11" ) );
		Assert.Equal( 10, Campaign( home ).storyLevelCompleted );
	}
}
