using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Transcripted.save;
using Xunit;

/// <summary>The challenge pages and a challenge played to the avatar's death, the leaderboard page, the
/// achievements and Steam's lifecycle, against the Steam stand-in's files under the home folder. Pixels are on the
/// 1920x1080 screen, origin bottom left: main menu CHALLENGES 1040 560, QUIT 640 320; challenge page PREV 470 540,
/// NEXT 1450 540, START 960 340, LEADERBOARD and the end page's CONTINUE 1320 240; leaderboard page filter arrows
/// 470 750 and 870 750, LIST_PREV 470 340, LIST_NEXT 1450 340.</summary>
public class ChallengeTests
{
	private const string User = "76561190000000001";
	private static readonly Dictionary<string, string> SteamOff = new Dictionary<string, string> { { "STEAM_STUB", "off" } };

	private static string Home()
	{
		return Player.NewHome( "Controller\tPAD\n" );
	}

	private static string SavePath( string p_home )
	{
		return Path.Combine( p_home, "Application Support", "Transcripted", "Saves", "Set0", Environment.UserName + "_Save.cjc" );
	}

	private static string Stub( string p_home, string p_file )
	{
		return Path.Combine( p_home, ".steam_stub", p_file );
	}

	/// <summary>A global save of this Steam user with every challenge unlocked at the given best score.</summary>
	private static void SeedGlobalSave( string p_home, int p_best )
	{
		GlobalSave save = new GlobalSave();
		save.steam_user_id = User;
		foreach ( var state in save.levelChallengeStates.Values )
		{
			state.isUnlocked = true;
			state.bestScore = p_best;
		}
		Directory.CreateDirectory( Path.GetDirectoryName( SavePath( p_home ) ) );
		save.Save( SavePath( p_home ) );
	}

	/// <summary>The rows of the game's debug leaderboard panel (Shift+LOG), "#rank: name => score", in a dump.</summary>
	private static string Rows( string p_dump )
	{
		return string.Join( " | ", p_dump.Split( '\n' ).Where( l => l.StartsWith( "  gui Label \"#" ) ).Select( l => l.Substring( 13, l.IndexOf( "\" (" ) - 13 ) ) );
	}

	/// <summary>Pad input: fire with the aim turning, after moving the avatar to the level's middle.</summary>
	private static string Fight( int p_from, int p_to )
	{
		string input = p_from + " axis Fire 1\n" + p_from + " axis GPadVertical -1\n" + ( p_from + 140 ) + " axis GPadVertical 0\n"
			+ p_from + " axis GPadHorizontal 1\n" + ( p_from + 20 ) + " axis GPadHorizontal 0\n";
		for ( int f = p_from; f < p_to; f += 10 )
		{
			double a = f / 20.0;
			input += f + " axis AimingHorizontal " + Math.Cos( a ).ToString( "0.###", System.Globalization.CultureInfo.InvariantCulture ) + "\n"
				+ f + " axis AimingVertical " + Math.Sin( a ).ToString( "0.###", System.Globalization.CultureInfo.InvariantCulture ) + "\n";
		}
		return input;
	}

	[Fact]
	public void AChallengeIsBrowsedPlayedToTheAvatarsDeathAndItsScoreStoredUploadedAndSaved()
	{
		string home = Home();
		string input = "1 joystick Xbox 360 Controller\n900 mouse 1040 560\n902 click\n930 dump\n"
			+ "940 mouse 1450 540\n942 click\n960 dump\n970 mouse 470 540\n972 click\n990 dump\n1000 mouse 960 340\n1002 click\n"
			+ Fight( 1040, 11000 ) + "3000 dump\n11600 dump\n12000 mouse 1320 240\n12002 click\n12030 dump\n";
		string output = Player.Run( "", input, home );
		Assert.DoesNotContain( "Exception", output );
		// Challenge 1 with its best score and medal; challenge 2 is locked and shows its requirement.
		string first = Player.Dump( output, 930 ), second = Player.Dump( output, 960 ), back = Player.Dump( output, 990 );
		foreach ( string page in new[] { first, second, back } ) Assert.Contains( "    _challengeBestScoreContentTF 1037,-557,0 renderer:on", page );
		Assert.Contains( "    medals_rating 1004,-573,0 renderer:on", first );
		Assert.Contains( "    _challengeRequirementTitleTF 982,-615,0 renderer:off", first );
		Assert.Contains( "    _challengeRequirementTitleTF 982,-615,0 renderer:on", second );
		Assert.Contains( "    medals_rating 1004,-662,0 renderer:on", second );
		Assert.Contains( "    _challengeRequirementTitleTF 982,-615,0 renderer:off", back );
		Assert.Contains( "] startGame Level : 1\n", output );
		// Only big blobs at first; the threat level's rise adds the one-eyed shooters.
		string early = Player.Dump( output, 3000 );
		Assert.Contains( " mobRoundBlob ", early );
		Assert.DoesNotContain( "mobCyclopLights", early );
		int end = output.IndexOf( "] End Level : Challenge1\n" );
		int shot = output.IndexOf( "audio: play HostileShoot" );
		Assert.True( output.IndexOf( "[3000] dump" ) < shot && shot < end );
		// The end page uploads the score to the challenge's leaderboard and saves the new best.
		Assert.Contains( "proceeding request : UPDATE_SCORE // on leaderboard : Challenge_1\n", output.Substring( end ) );
		int score = int.Parse( output.Substring( output.IndexOf( "] score : " ) + 10 ).Split( '\n' )[ 0 ] );
		Assert.True( score > 0 && score < 25000 );
		Assert.Equal( new[] { User + " " + score }, File.ReadAllLines( Stub( home, "leaderboards/Challenge_1.txt" ) ) );
		GlobalSave save = GlobalSave.Load( SavePath( home ) );
		Assert.Equal( score, save.levelChallengeStates[ "Challenge1" ].bestScore );
		Assert.False( save.levelChallengeStates[ "Challenge2" ].isUnlocked );
		Assert.Equal( score, GlobalSave.LoadFromByteArray( File.ReadAllBytes( Stub( home, "cloud/Saves/Save.cjc" ) ) ).levelChallengeStates[ "Challenge1" ].bestScore );
		// The end page: the five threshold medals, the score's and the best's.
		string endPage = Player.Dump( output, 11600 );
		Assert.Contains( "      CONTINUE ", endPage );
		Assert.Equal( 7, endPage.Split( "    medals_rating " ).Length - 1 );
		// CONTINUE goes back to the challenges; the quit shuts Steam down.
		Assert.Contains( "      START_CHALLENGE ", Player.Dump( output, 12030 ) );
		Assert.EndsWith( "[12030] STEAM CLEANUP DONE!\nAlienFX: StopLightFX\n", output );
	}

	[Fact]
	public void TheLeaderboardListsTenRowsFromTheStandInAndItsFilterCyclesAndPages()
	{
		string home = Home();
		Directory.CreateDirectory( Path.GetDirectoryName( Stub( home, "leaderboards/Challenge_1.txt" ) ) );
		File.WriteAllText( Stub( home, "friends.txt" ), "76561190000000102 Friend2\n76561190000000120 Friend20\n" );
		// 25 players; the user is 12th.
		File.WriteAllLines( Stub( home, "leaderboards/Challenge_1.txt" ), Enumerable.Range( 1, 25 ).Select( i => ( i == 12 ? User : "765611900000001" + i.ToString( "00" ) ) + " " + ( 10000 - i * 100 ) ) );
		string input = "900 mouse 1040 560\n902 click\n930 mouse 1320 240\n932 click\n940 hold Shift\n941 button LOG\n942 release Shift\n950 dump\n"
			+ "960 mouse 870 750\n962 click\n970 dump\n980 mouse 1450 340\n982 click\n990 dump\n1000 mouse 870 750\n1002 click\n1010 dump\n"
			+ "1020 mouse 870 750\n1022 click\n1030 dump\n1040 mouse 470 750\n1042 click\n1050 dump\n1060 mouse 470 340\n1062 click\n1070 dump\n";
		string output = Player.Run( "", input, home );
		string[] names = Enumerable.Range( 1, 25 ).Select( i => i == 12 ? "Player" : i == 2 ? "Friend2" : i == 20 ? "Friend20" : "765611900000001" + i.ToString( "00" ) ).ToArray();
		Func<int, int, string> ranks = ( p_first, p_last ) => string.Join( " | ", Enumerable.Range( p_first, p_last - p_first + 1 ).Select( i => "#" + i + ": " + names[ i - 1 ] + " => " + ( 10000 - i * 100 ) ) );
		// Around the user (the ten after), then global, its next page, friends, around the user again; back to friends.
		Assert.Equal( ranks( 13, 22 ), Rows( Player.Dump( output, 950 ) ) );
		Assert.Contains( "    rankTF_9 ", Player.Dump( output, 950 ) );
		Assert.Equal( ranks( 1, 10 ), Rows( Player.Dump( output, 970 ) ) );
		Assert.Equal( ranks( 11, 20 ), Rows( Player.Dump( output, 990 ) ) );
		string friends = "#2: Friend2 => 9800 | #12: Player => 8800 | #20: Friend20 => 8000";
		Assert.Equal( friends, Rows( Player.Dump( output, 1010 ) ) );
		Assert.Equal( ranks( 13, 22 ), Rows( Player.Dump( output, 1030 ) ) );
		Assert.Equal( friends, Rows( Player.Dump( output, 1050 ) ) );
		// Friends fit on one page: LIST_PREV asks for nothing more.
		Assert.Equal( friends, Rows( Player.Dump( output, 1070 ) ) );
		Assert.DoesNotContain( "[1063] proceeding request", output );
	}

	[Fact]
	public void WithoutSteamTheLeaderboardButtonAsksForSteamAndAChallengeStillPlays()
	{
		string home = Home();
		string input = "1 joystick Xbox 360 Controller\n900 mouse 1040 560\n902 click\n930 mouse 1320 240\n932 click\n950 dump\n"
			+ "955 button Valid\n960 mouse 960 340\n962 click\n" + Fight( 1000, 2500 ) + "2500 dump\n";
		string output = Player.Run( "", input, home, SteamOff );
		Assert.Contains( "[1] Error: Could not initialize the native Steamworks API.", output );
		string popup = Player.Dump( output, 950 );
		Assert.Contains( "      MCE_window_bg ", popup );
		Assert.Contains( "      START_CHALLENGE ", popup );
		Assert.DoesNotContain( "LIST_PREV", popup );
		Assert.Contains( "] startGame Level : 1\n", output );
		Assert.Contains( "audio: play weapon_plasma1", output );
		Assert.Contains( " mobRoundBlob ", Player.Dump( output, 2500 ) );
		Assert.DoesNotContain( "Exception", output );
		Assert.DoesNotContain( "STEAM CLEANUP DONE!", output );
	}

	[Fact]
	public void EarnedAchievementsAreStoredWithSteamSavedAndSyncedAgainAfterARestart()
	{
		// Every challenge at its top threshold: the two challenge achievements trigger at the main menu. Steam holds
		// the first already; the second is still stored after it.
		string home = Home();
		SeedGlobalSave( home, 100000 );
		Directory.CreateDirectory( Path.Combine( home, ".steam_stub" ) );
		File.WriteAllText( Stub( home, "achievements.txt" ), "ACH_ALL_GOLD_CHALLENGE\n" );
		string first = Player.Run( "", "900 mouse 640 320\n902 click\n920 quit\n", home );
		Assert.Contains( "[846] Warning: Ach: ACH_ALL_GOLD_CHALLENGE UNLOCKED!\n[846] Warning: Ach: ACH_ALL_DIAMS_CHALLENGE UNLOCKED!\n", first );
		Assert.Contains( "] Unlocked : ACH_ALL_DIAMS_CHALLENGE Succeed!!\n", first );
		Assert.DoesNotContain( "Unlocked : ACH_ALL_GOLD_CHALLENGE", first );
		Assert.Equal( new[] { "ACH_ALL_DIAMS_CHALLENGE", "ACH_ALL_GOLD_CHALLENGE" }, File.ReadAllLines( Stub( home, "achievements.txt" ) ) );
		// QUIT saved them as earned; Steam loses its copy, and the next start sends them again from the save.
		Assert.Equal( 2, GlobalSave.Load( SavePath( home ) ).achievementList.Values.Count( a => a.isEarned ) );
		File.Delete( Stub( home, "achievements.txt" ) );
		string second = Player.Run( "", "900 quit\n", home );
		Assert.DoesNotContain( "Ach: ", second );
		Assert.Contains( "] Unlocked : ACH_ALL_GOLD_CHALLENGE Succeed!!\n", second );
		Assert.Contains( "] Unlocked : ACH_ALL_DIAMS_CHALLENGE Succeed!!\n", second );
		Assert.Equal( new[] { "ACH_ALL_DIAMS_CHALLENGE", "ACH_ALL_GOLD_CHALLENGE" }, File.ReadAllLines( Stub( home, "achievements.txt" ) ) );
		Assert.Single( second.Split( '\n' ), l => l.EndsWith( "STEAM CLEANUP DONE!" ) );
	}
}
