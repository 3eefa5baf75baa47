using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Transcripted.config;
using Transcripted.gui;
using Xunit;

/// <summary>The tutorial and what lies between levels: Story1 played to its end, pause and hints, the briefing,
/// lab and replays, and the avatar's controls; run from the start with the mouse on the 1920x1080 screen, or a pad.</summary>
public class StoryTests
{
	/// <summary>An input script written in any order: commands sort by frame, those of one frame keep their order.</summary>
	private class Script
	{
		private readonly List<KeyValuePair<int, string>> _lines = new List<KeyValuePair<int, string>>();

		public Script At( int p_frame, string p_command )
		{
			_lines.Add( new KeyValuePair<int, string>( p_frame, p_command ) );
			return this;
		}

		public Script Click( int p_frame, int p_x, int p_y )
		{
			return At( p_frame, "mouse " + p_x + " " + p_y ).At( p_frame + 2, "click" );
		}

		/// <summary>The left button pressed every p_every frames.</summary>
		public void Fire( int p_from, int p_to, int p_every )
		{
			for ( int f = p_from; f < p_to; f += p_every ) At( f, "click" );
		}

		/// <summary>The button held while the aim circles 400 pixels round the screen's centre once every p_period frames.</summary>
		public void Sweep( int p_from, int p_to, int p_period )
		{
			for ( int f = p_from; f < p_to; f++ )
			{
				double a = 2 * Math.PI * ( f - p_from ) / p_period;
				At( f, "mouse " + (int)( 960 + 400 * Math.Cos( a ) ) + " " + (int)( 540 + 400 * Math.Sin( a ) ) ).At( f, "click" );
			}
		}

		/// <summary>An axis held from one frame to another (Vertical 1 goes up the level).</summary>
		public Script Hold( string p_axis, int p_value, int p_from, int p_to )
		{
			return At( p_from, "axis " + p_axis + " " + p_value ).At( p_to, "axis " + p_axis + " 0" );
		}

		public override string ToString()
		{
			return string.Concat( _lines.OrderBy( l => l.Key ).Select( l => l.Key + " " + l.Value + "\n" ) );
		}
	}

	/// <summary>The new game with the default difficulties, START, the intro skipped: Story1 starts at frame 1329.</summary>
	private static Script NewGame()
	{
		return new Script().Click( 898, 640, 680 ).Click( 998, 960, 260 ).At( 1300, "click" );
	}

	[Fact]
	public void TheTutorialAdvancesAsTheAvatarMovesShootsAndCollectsThenSavesAndOpensTheBriefing()
	{
		Script s = NewGame();
		// Phase -1: all four directions; the hint of the moves opened with Info and closed again.
		s.Hold( "Horizontal", 1, 1450, 1470 ).Hold( "Horizontal", -1, 1470, 1490 ).Hold( "Vertical", 1, 1490, 1510 ).Hold( "Vertical", -1, 1510, 1530 );
		s.At( 2120, "button Info" ).At( 2250, "button Info" );
		// Down to the ropes, shoot the three in view, a little lower for the fourth; on to the one-eyed blobs, fight them.
		s.Hold( "Vertical", -1, 2700, 2800 ).At( 2850, "mouse 960 100" ).Fire( 2850, 3760, 4 );
		s.Hold( "Vertical", -1, 3500, 3560 );
		s.Hold( "Vertical", -1, 3760, 4080 ).Sweep( 4100, 6560, 60 );
		// Down shooting the ropes in the way, the big blobs (their loot), down again into the study circle.
		s.Hold( "Vertical", -1, 6560, 7400 ).At( 6560, "mouse 960 150" ).Fire( 6560, 7250, 3 );
		s.Sweep( 7420, 10520, 70 );
		s.Hold( "Vertical", -1, 10520, 11120 ).At( 10520, "mouse 960 150" ).Fire( 10520, 11120, 3 );
		s.Hold( "Vertical", -1, 11140, 11160 ).Hold( "Horizontal", 1, 11140, 11165 );
		// Blobs shot until one drops a cube, which the avatar flies to; back to the middle, the cube thrown, the last blob shot.
		s.Sweep( 11500, 12360, 70 );
		s.Hold( "Horizontal", -1, 12360, 12495 ).Hold( "Vertical", -1, 12360, 12390 );
		s.Hold( "Horizontal", 1, 12510, 12610 ).Sweep( 12560, 12570, 70 );
		s.Sweep( 12600, 13700, 70 );
		// Down to the switches; a cube for each, shot into it.
		s.Hold( "Vertical", -1, 13700, 14480 ).At( 13700, "mouse 960 100" ).Fire( 13700, 14480, 3 );
		s.Sweep( 14500, 17280, 70 );
		s.Hold( "Horizontal", 1, 17285, 17410 ).Hold( "Vertical", 1, 17285, 17305 );
		s.At( 17420, "mouse 1452 320" ).At( 17422, "click" );
		s.Sweep( 17480, 17820, 70 );
		s.Hold( "Horizontal", -1, 17825, 17942 ).Hold( "Vertical", 1, 17825, 17930 );
		s.At( 17958, "mouse 468 8" ).At( 17960, "click" ).At( 17961, "click" ).At( 19300, "quit" );
		string home = Player.NewHome();
		string output = Player.Run( "", s.ToString(), home );

		Assert.Contains( "[2133] video: play Hint_Move_Mouse\n", output );
		string[] comms = { "1_Mouse", "3", "4", "5", "5B", "5C", "6", "6B", "6C", "7", "8", "8B", "9", "10" };
		int last = 0;
		foreach ( string com in comms )
		{
			int at = Player.FrameOf( output, "playDialog : Story1_" + com + "_SENTENCE_01" );
			Assert.True( at > last, "Story1_" + com + " out of order" );
			last = at;
		}
		Assert.Equal( 2, Regex.Matches( output, "Switch intercept DNA CUBE\n" ).Count );
		Assert.True( Player.FrameOf( output, "audio: play portail_open volume 0.6" ) < Player.FrameOf( output, "audio: play PopUpWin volume 0.6" ) );
		Assert.True( Player.FrameOf( output, "audio: play PopUpWin volume 0.6" ) < Player.FrameOf( output, "playDialog : BRIEF_LEVEL_02_STEP_01_SENTENCE_01" ) );
		AvatarConfSet set = AvatarConfSet.Load( MenuTests.SaveFile( home, "Slot1.cjc" ) );
		Assert.Equal( 1, set.storyLevelCompleted );
		Assert.True( set.levelStoryStates[ "Story1" ].completed );
		Assert.False( set.levelStoryStates[ "Story2" ].completed );
	}

	[Fact]
	public void EchapPausesContinueResumesAndLeavingTheLevelGoesBackToTheMainMenu()
	{
		// Menu_InGame: CONTINUE at (860, 600), QUIT_LEVEL at (860, 470). The second pause comes as the tutorial's
		// four moving goals are queued (at 3431); they wait in the pause while the level is left.
		Script s = NewGame().At( 1500, "button Echap" ).At( 1560, "dump" ).Click( 1600, 860, 600 ).At( 3433, "button Echap" );
		string output = Player.Run( "", s.Click( 3488, 860, 470 ).At( 3520, "quit" ).ToString() );
		string pause = Player.Dump( output, 1560 );
		Assert.Contains( "      CONTINUE 860,-480,", pause );
		Assert.Contains( "      QUIT_LEVEL 860,-610,", pause );
		Assert.Contains( "[1500] Timer stopped!\n[1500] pauseDialog\n", output );
		Assert.Contains( "[1603] resumeDialog\n[1603] audio: play Story1_1_Mouse_SENTENCE_01 volume 0.8\n", output );
		Assert.Contains( "[1681] playDialog : Story1_1_Mouse_SENTENCE_02\n", output );
		// The level is left for the main menu: no story level is done yet.
		Assert.Contains( "[3491] ARMAGEDDON!!\n[3491] Warning: loadPlayList !!!!!\n[3491] START MAIN MENU\n", output );
		Assert.DoesNotContain( "Exception", output );
	}

	[Fact]
	public void APadMovesAimsFiresSwitchesPausesAndOpensTheHint()
	{
		string home = Player.NewHome( "Controller\tPAD\n" );
		// Valid on NEW_GAME, then on START; Valid skips the intro; Story1 starts at 1229.
		Script s = new Script().At( 1, "joystick Xbox 360 Controller" ).At( 900, "button Valid" ).At( 960, "button Valid" ).At( 1200, "button Valid" );
		s.At( 1400, "dump" ).Hold( "GPadHorizontal", 1, 1401, 1420 ).At( 1440, "dump" );
		s.At( 1500, "button Start" ).At( 1560, "dump" ).At( 1600, "button Start" );
		s.At( 2000, "axis AimingVertical -1" ).Hold( "Fire", 1, 2010, 2040 ).At( 2030, "dump" ).At( 2050, "button NextWeapon" ).At( 2060, "button PrevWeapon" );
		// Start pauses again and QUIT_LEVEL leaves the level; Start on the main menu then resumes nothing.
		s.At( 2200, "button Info" ).At( 2260, "button Info" ).At( 2300, "button Start" ).Click( 2360, 860, 470 ).At( 2400, "button Start" ).At( 2460, "dump" ).At( 2461, "quit" );
		string output = Player.Run( "", s.ToString(), home );
		Assert.Contains( "[1309] playDialog : Story1_1_Pad_SENTENCE_01\n", output );
		Assert.Contains( "  Avatar_Closed 800,-300,", Player.Dump( output, 1400 ) );
		Assert.Matches( @"\n  Avatar_Closed (8[5-9]\d|9\d\d)\.\d+,-300,", Player.Dump( output, 1440 ) );
		Assert.Contains( "[1500] Timer stopped!\n", output );
		Assert.Contains( "      CONTINUE 860,-480,", Player.Dump( output, 1560 ) );
		Assert.Contains( "[1600] resumeDialog\n", output );
		Assert.Equal( 6, Regex.Matches( output, @"\[20[1-4]\d\] audio: play weapon_plasma1 " ).Count );
		// The stick up aims up the level: the shots fly up from the avatar.
		Assert.Contains( "\n  bullets_plasma_blue1 873.32,-80,0 ", Player.Dump( output, 2030 ) );
		Assert.Contains( "[2050] audio: play weapon_swap volume 0.6\n", output );
		Assert.Contains( "[2060] audio: play weapon_swap volume 0.6\n", output );
		Assert.Contains( "[2214] video: play Hint_Move_Pad\n", output );
		// Info again resumes: the hint read, its goal is done.
		Assert.Contains( "[2281] audio: play ObjectiveComplete volume 0.6\n", output );
		Assert.Contains( "      NEW_GAME ", Player.Dump( output, 2460 ) );
	}

	[Fact]
	public void BetweenLevelsTheBriefingSkipsTheLabBuysAndRefundsAndReplaysStartFinishedLevels()
	{
		// The campaign LevelTests' plays left after Story10. CONTINUE opens the briefing of level 11; Misc skips a
		// sentence; LAB; life raised, cancel all, laser and EMP bought; CONTINUE starts Story11 (both at (1240, 240)).
		Script s = new Script().Click( 898, 640, 680 ).At( 1000, "button Misc" ).Click( 1098, 1240, 240 );
		s.Click( 1198, 397, 734 ).Click( 1258, 620, 870 ).Click( 1298, 1402, 604 ).Click( 1328, 1520, 604 ).Click( 1398, 1240, 240 );
		// In the level: fire, the wheel up to the laser, fire, the right button's EMP, the wheel down to the plasma, fire.
		s.At( 1700, "mouse 960 100" ).At( 1700, "click" ).At( 1701, "click" ).At( 1710, "axis Mouse ScrollWheel 0.1" ).At( 1711, "axis Mouse ScrollWheel 0" );
		s.At( 1720, "click" ).At( 1721, "click" ).At( 1760, "click 1" ).At( 1761, "click 1" );
		s.At( 1800, "axis Mouse ScrollWheel -0.1" ).At( 1801, "axis Mouse ScrollWheel 0" ).At( 1810, "click" ).At( 1811, "click" ).At( 1850, "button Echap" );
		// Leaving the level goes to the lab; REPLAY_SAMPLES there (chapter 2); NEXT_CHAPTER, locked before level 11; LEVEL7.
		s.Click( 1898, 860, 470 ).At( 1990, "dump" ).Click( 1998, 700, 240 ).Click( 2048, 1450, 240 ).Click( 2098, 690, 630 ).At( 2200, "quit" );
		AvatarConfSet before = AvatarConfSet.Load( LevelTests.Data( "after-story10/Application Support/Transcripted/Saves/Set0/USER_Slot1.cjc" ) );
		string home;
		string output = LevelTests.Replay( "after-story10", s.ToString(), out home );

		Assert.Contains( "[901] playDialog : BRIEF_LEVEL_11_STEP_01_SENTENCE_01\n", output );
		Assert.Contains( "[1001] playDialog : BRIEF_LEVEL_11_STEP_01_SENTENCE_02\n", output );
		Assert.Contains( "[1415] startGame Level : 11\n", output );
		Assert.Matches( @"(?s)\[1701\] audio: play weapon_plasma1 .*\[1710\] audio: play weapon_swap .*\[1721\] audio: play weapon_laser1 .*"
			+ @"\[1761\] audio: play EMPStrike .*\[1800\] audio: play weapon_swap .*\[1811\] audio: play weapon_plasma1 ", output );
		Assert.Contains( "    skill_button 397,-346,", Player.Dump( output, 1990 ) );
		Assert.Contains( "[2001] _chapterNum : 2 // Main.ROOT.currentAvatarConfSet.storyLevelCompleted: 10\n", output );
		Assert.DoesNotContain( "_chapterNum : 3", output );
		Assert.Contains( "[2115] startGame Level : 7\n", output );
		AvatarConfSet set = AvatarConfSet.Load( MenuTests.SaveFile( home, "Slot1.cjc" ) );
		Assert.Equal( 1, set.skillLevels[ SkillEnum.LASER_MAX ] );
		Assert.Equal( 1, set.skillLevels[ SkillEnum.EMP_MAX ] );
		Assert.Equal( before.skillLevels[ SkillEnum.LIFE_MAX ], set.skillLevels[ SkillEnum.LIFE_MAX ] );
		// The laser (2500) and the EMP (25000) at 60 % of their price for the campaign's easy difficulties.
		Assert.Equal( before.researchPoints - 16500, set.researchPoints );
	}

	/// <summary>A level won by one of LevelTests' recorded scripts, then what follows its score screen.</summary>
	private static string AfterAWin( string p_home, string p_script, string p_then )
	{
		string script = File.ReadAllText( LevelTests.Data( p_script ) );
		string home;
		return LevelTests.Replay( p_home, Regex.Replace( script, @"\d+ quit\n", "" ) + p_then, out home );
	}

	[Fact]
	public void TheScoreScreensContinuePlaysTheChapterCutsceneAfterTheFifthLevelAndOtherwiseOpensTheBriefing()
	{
		// CONTINUE (1320, 240) on the score screen of Story5: chapter 1's cutscene, skipped, then the briefing of level 6.
		string output = AfterAWin( "after-story4", "story5-boss.txt", "5318 mouse 1320 240\n5320 click\n5520 click\n5820 button Misc\n5920 quit\n" );
		Assert.Contains( "[5028] SCREEN_SCORE\n", output );
		Assert.Contains( "[5321] video: play Cinematic2\n", output );
		Assert.Contains( "[5562] playDialog : BRIEF_LEVEL_06_STEP_01_SENTENCE_01\n", output );
		Assert.Contains( "[5821] playDialog : BRIEF_LEVEL_06_STEP_02_SENTENCE_01\n", output );
		// After Story2 no cutscene: the briefing of level 3.
		output = AfterAWin( "after-story1", "story2-lost-then-won.txt", "9700 mouse 1320 240\n9702 click\n9800 quit\n" );
		Assert.Contains( "[9187] SCREEN_SCORE\n", output );
		Assert.Contains( "[9717] playDialog : BRIEF_LEVEL_03_STEP_01_SENTENCE_01\n", output );
		Assert.DoesNotContain( "video: play Cinematic", output );
	}
}
