/*
 * Exercises save handling by running the player in a fresh home folder whose stub Steam layer
 * keeps cloud copies under .steam_stub/cloud/Saves and the user in .steam_stub/user.txt. One test
 * plants a newer cloud copy of the global save and checks that it replaces the local one, which is
 * first backed up. Another runs first with the stub off and then with it on. The last hand-writes
 * an older-layout global save, then a file holding another type.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Transcripted.config;
using Transcripted.save;
using Xunit;

#pragma warning disable SYSLIB0011

/// <summary>The save files under the home folder, their Steam cloud copies, and saves of another layout.</summary>
public class SaveTests
{
	/// <summary>
	/// Path of the stub's cloud copy of a save file, beside the one the game keeps under the home
	/// folder.
	/// </summary>
	private static string Cloud( string p_home, string p_name )
	{
		return Path.Combine( p_home, ".steam_stub", "cloud", "Saves", p_name );
	}

	private static string SteamId( string p_home )
	{
		// The Steam user id is the first space-separated token of the stub's user.txt.
		return File.ReadAllText( Path.Combine( p_home, ".steam_stub", "user.txt" ) ).Split( ' ' )[ 0 ];
	}

	[Fact]
	public void SavesAreMirroredToTheCloudAndANewerCloudCopyWins()
	{
		string home = Player.NewHome();
		MenuTests.NewGame( home );
		// The new game's slot 1 settings must already be mirrored to the cloud, with hard puzzle
		// difficulty.
		AvatarConfSet cloudSlot = AvatarConfSet.LoadFromByteArray( File.ReadAllBytes( Cloud( home, "Slot1.cjc" ) ) );
		Assert.True( cloudSlot.isDifficultySetted );
		Assert.Equal( DifficultySetting.HARD, cloudSlot.puzzleDifficulty );
		// The local save, stamped with the Steam user, is older than a cloud copy that plays slot 2.
		string local = MenuTests.SaveFile( home, "Save.cjc" );
		GlobalSave save = GlobalSave.Load( local );
		save.steam_user_id = SteamId( home );
		save.Save( local );
		// The in-memory save is changed only after the local write, so slot 2 and the saveNum five
		// higher reach the cloud copy alone.
		save.currentCampainSlot = 2;
		save.saveNum += 5;
		File.WriteAllBytes( Cloud( home, "Save.cjc" ), save.ToByteArray() );
		string output = Player.Run( "", "900 dump\n", home );
		// The startup check reports the cloud saveNum against the local one, five lower.
		Assert.Contains( "CLOUD VERIF// steamSave.saveNum : " + save.saveNum + " // localSave.saveNum: " + ( save.saveNum - 5 ) + "\n", output );
		// Before the cloud copy overwrites it, the local save is kept in Backup under the OS user
		// name.
		Assert.True( File.Exists( Path.Combine( Path.GetDirectoryName( local ), "Backup", System.Environment.UserName + "_Save.cjc" ) ) );
		Assert.Contains( "      NEW_GAME 640,-400,", Player.Dump( output, 900 ) );
		// The local global save now holds the cloud copy's slot 2, while slot 1's own save file
		// survives.
		Assert.Equal( 2, GlobalSave.Load( local ).currentCampainSlot );
		Assert.True( AvatarConfSet.Load( MenuTests.SaveFile( home, "Slot1.cjc" ) ).isDifficultySetted );
	}

	[Fact]
	public void ASaveMadeWithoutSteamIsStampedAndMirroredAtTheNextStartWithSteam()
	{
		string home = Player.NewHome();
		// The STEAM_STUB variable set to off starts the game without Steam, so no cloud copy is
		// written.
		Player.Run( "", "700 quit\n", home, new Dictionary<string, string> { { "STEAM_STUB", "off" } } );
		Assert.False( File.Exists( Cloud( home, "Save.cjc" ) ) );
		Player.Run( "", "700 quit\n", home );
		Assert.Equal( SteamId( home ), GlobalSave.LoadFromByteArray( File.ReadAllBytes( Cloud( home, "Save.cjc" ) ) ).steam_user_id );
	}

	/// <summary>A global save as written before the optional keys (saveNum, newLabelStrStates, steam_user_id).</summary>
	[System.Serializable]
	private class SaveWithoutOptionalKeys : ISerializable
	{
		public void GetObjectData( SerializationInfo p_info, StreamingContext p_context )
		{
			GlobalSave save = new GlobalSave();
			// SetType records GlobalSave as the serialized type, so deserializing builds a
			// GlobalSave from only the keys added here.
			p_info.SetType( typeof( GlobalSave ) );
			// Slot 3 is not the default, so the test can tell that this value was read back.
			p_info.AddValue( "currentCampainSlot", 3 );
			p_info.AddValue( "slot_storyLevelCompleted", save.slot_storyLevelCompleted );
			p_info.AddValue( "slot_isDifficultySetted", save.slot_isDifficultySetted );
			p_info.AddValue( "slot_puzzleDifficulty", save.slot_puzzleDifficulty );
			p_info.AddValue( "slot_shootDifficulty", save.slot_shootDifficulty );
			p_info.AddValue( "levelChallengeStates", save.levelChallengeStates );
			p_info.AddValue( "achievementList", save.achievementList );
		}
	}

	[Fact]
	public void AGlobalSaveWithoutTheOptionalKeysStillLoadsAndAFileOfAnotherTypeIsNotBuilt()
	{
		string home = Player.NewHome();
		string local = MenuTests.SaveFile( home, "Save.cjc" );
		Directory.CreateDirectory( Path.GetDirectoryName( local ) );
		using ( Stream stream = File.Create( local ) ) new BinaryFormatter().Serialize( stream, new SaveWithoutOptionalKeys() );
		string output = Player.Run( "", "700 quit\n", home );
		Assert.DoesNotContain( "Exception", output );
		GlobalSave save = GlobalSave.Load( local );
		Assert.Equal( 3, save.currentCampainSlot );
		// Stamped with the Steam user and saved once from the default saveNum 0.
		Assert.Equal( 1, save.saveNum );
		Assert.Equal( SteamId( home ), save.steam_user_id );
		// Restoring slot 3 also created that slot's own save file.
		Assert.True( File.Exists( MenuTests.SaveFile( home, "Slot3.cjc" ) ) );
		// A file that holds some other object is refused before that object is made.
		using ( Stream stream = File.Create( local ) ) new BinaryFormatter().Serialize( stream, new System.Text.StringBuilder( "shared" ) );
		Assert.Throws<SerializationException>( () => GlobalSave.Load( local ) );
	}
}
