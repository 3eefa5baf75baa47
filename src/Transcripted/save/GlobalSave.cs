/*
 * Holds the persistent profile: story progress and difficulties for four slots, challenge unlock
 * states, achievements and a list of label strings, all serialized with a binary formatter and a
 * custom binder. GetObjectData writes each field under a fixed key, and the deserialization
 * constructor reads them back by the same keys, so renaming a key breaks existing saves. Save and
 * ToByteArray write the object, and Load and LoadFromByteArray rebuild it. Only Save increments
 * saveNum.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Transcripted.config;

namespace Transcripted.save
{
	[Serializable]
	public class GlobalSave : ISerializable
	{
		
		//global information
		public string steam_user_id;
		public int currentCampainSlot;
		public int saveNum;
		
		//campaign slot related informations
		public int[] slot_storyLevelCompleted;
		public bool[] slot_isDifficultySetted;
		public DifficultySetting[] slot_puzzleDifficulty;
		public DifficultySetting[] slot_shootDifficulty;
		public Dictionary<string, LevelChallengeState> levelChallengeStates;
		public Dictionary<string, Achievement> achievementList;
		public List<string> newLabelStrStates;
		
		public GlobalSave()
		{
			currentCampainSlot = 1;
			//data per slot
			slot_storyLevelCompleted = new int[4];
			slot_isDifficultySetted = new bool[4];
			slot_puzzleDifficulty = new DifficultySetting[4];
			slot_shootDifficulty = new DifficultySetting[4];
			levelChallengeStates = new Dictionary<string, LevelChallengeState>();
			// Creates Challenge1 to Challenge5 plus Challenge100. Only Challenge1 starts unlocked.
			for (int i = 1; i <= 5; ++i)
			{
				addLevelState("Challenge" + i);
			}
			addLevelState("Challenge100");
			levelChallengeStates["Challenge1"].isUnlocked = true;
			for (int k = 0; k < 4 ; ++k)
			{
				slot_isDifficultySetted[k] = false;
			}
			for (int l = 0; l < 4 ; ++l)
			{
				slot_storyLevelCompleted[l] = 0;
			}
			achievementList = AchievementManager.initAchievementList( );
			newLabelStrStates = new List<string>();
		}
		
		public GlobalSave( SerializationInfo info, StreamingContext ctxt )
		{
			// These seven keys are read without a fallback. GetValue throws SerializationException
			// if one is missing, which fails the whole load.
			currentCampainSlot = (int)info.GetValue( "currentCampainSlot", typeof(int) );
			slot_storyLevelCompleted = (int[])info.GetValue( "slot_storyLevelCompleted", typeof(int[]) );
			slot_isDifficultySetted = (bool[])info.GetValue( "slot_isDifficultySetted", typeof(bool[]) );
			slot_puzzleDifficulty = (DifficultySetting[])info.GetValue( "slot_puzzleDifficulty", typeof(DifficultySetting[]) );
			slot_shootDifficulty = (DifficultySetting[])info.GetValue( "slot_shootDifficulty", typeof(DifficultySetting[]) );
			levelChallengeStates = (Dictionary<string, LevelChallengeState>)info.GetValue( "levelChallengeStates", typeof(Dictionary<string, LevelChallengeState>) );
			achievementList = (Dictionary<string, Achievement>)info.GetValue( "achievementList", typeof(Dictionary<string, Achievement>) );
			// saveNum, newLabelStrStates and steam_user_id are optional: a save written without
			// them loads with 0, an empty list and an empty string.
			try
			{
				saveNum = (int)info.GetValue( "saveNum", typeof(int) );
			}
			catch (SerializationException)
			{
				saveNum = 0;
			}
			try
			{
				newLabelStrStates = (List<string>)info.GetValue( "newLabelStrStates", typeof(List<string>) );
			}
			catch (SerializationException)
			{
				newLabelStrStates = new List<string>();
			}
			try
			{
				steam_user_id = (string)info.GetValue( "steam_user_id", typeof(string) );
			}
			catch (SerializationException)
			{
				steam_user_id = "";
			}
		}
		
		/// <summary>
		/// Keys here must match the deserialization constructor exactly. A new field needs entries
		/// on both sides, plus a try/catch default there if older saves lack it.
		/// </summary>
		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext ctxt )
		{
			info.AddValue( "currentCampainSlot", currentCampainSlot );
			info.AddValue( "slot_storyLevelCompleted", slot_storyLevelCompleted );
			info.AddValue( "slot_isDifficultySetted", slot_isDifficultySetted );
			info.AddValue( "slot_puzzleDifficulty", slot_puzzleDifficulty );
			info.AddValue( "slot_shootDifficulty", slot_shootDifficulty );
			info.AddValue( "levelChallengeStates", levelChallengeStates );
			info.AddValue( "achievementList", achievementList );
			info.AddValue( "newLabelStrStates", newLabelStrStates );
			info.AddValue( "saveNum", saveNum );
			info.AddValue( "steam_user_id", steam_user_id );
		}
		
		public byte[] ToByteArray()
		{
			BinaryFormatter formatter = new BinaryFormatter();
			// Every write and read path in this class sets this same binder.
			formatter.Binder = new VersionDeserializationBinder();
			using (MemoryStream stream = new MemoryStream())
			{
				formatter.Serialize( stream, this );
				return stream.ToArray();
			}
		}
		
		public static GlobalSave LoadFromByteArray( byte[] p_buffer )
		{
			GlobalSave data;
			Stream stream = new MemoryStream( p_buffer );
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Binder = new VersionDeserializationBinder();
			data = (GlobalSave)formatter.Deserialize( stream );
			stream.Close();
			return data;
		}
		
		public void Save( string filePath )
		{
			// Incremented before writing, so the stored file holds the new count; ToByteArray
			// leaves saveNum unchanged.
			saveNum++;
			// FileMode.Create truncates an existing file or creates a new one.
			Stream stream = File.Open( filePath, FileMode.Create );
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Binder = new VersionDeserializationBinder();
			formatter.Serialize( stream, this );
			stream.Close();
		}
		
		public static GlobalSave Load( string filePath )
		{
			GlobalSave data;
			// FileMode.Open throws FileNotFoundException when the file does not exist.
			Stream stream = File.Open( filePath, FileMode.Open );
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Binder = new VersionDeserializationBinder();
			data = (GlobalSave)formatter.Deserialize( stream );
			stream.Close();
			return data;
		}
		
		public void addLevelState( string p_name )
		{
			// Dictionary.Add throws ArgumentException if p_name is already present.
			levelChallengeStates.Add( p_name, new LevelChallengeState( p_name ) );
		}
	}
}
