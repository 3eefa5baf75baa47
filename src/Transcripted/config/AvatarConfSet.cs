/*
 * Holds one save slot's player progress, including skill levels, difficulty settings, research
 * points, the states of 30 story levels, hints, new-item labels and seen cutscenes. The default
 * constructor seeds every enum-keyed dictionary with an entry for each enum value. Serialization
 * goes through ISerializable under fixed string keys, and every write first asks the global hint
 * manager to copy its hint states into hintStates. ToByteArray, Save and the two load methods all
 * use a BinaryFormatter with a VersionDeserializationBinder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Transcripted.gui;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Transcripted.save;

namespace Transcripted.config
{
	[Serializable]
	public class AvatarConfSet : ISerializable
	{
		
		#region VAR
		
		//--- gamer save set begin
		public bool[] hasSeenCutscene;
		public Dictionary<SkillEnum, int> skillLevels;
		public DifficultySetting puzzleDifficulty;
		public DifficultySetting shootDifficulty;
		public bool isDifficultySetted;
		public int researchPoints;
		
		/** Key: StoryX; Object: level story state*/
		public Dictionary<String, LevelStoryState> levelStoryStates;
		
		/** available hints*/
		public Dictionary<HintNameEnum, HintStateEnum> hintStates;
		
		/**New Label States*/
		public Dictionary<NewLabelEnum, bool> newLabelStates;
		public Dictionary<SkillEnum, bool> newLabelSkillStates;
		
		/** story level completed*/
		public int currentStoryLevel;
		private int _storyLevelCompleted;
		public int storyLevelCompleted {
			get { return _storyLevelCompleted;}
			set { _storyLevelCompleted=value; }
		}

		//--- gamer save set end
		
		public int slot = -1;
		
		#endregion VAR

		#region CONSTRUCTORS

		public AvatarConfSet()
		{
			// Holds one flag per cutscene; six are tracked.
			hasSeenCutscene = new bool[6];
			
			skillLevels = new Dictionary<SkillEnum, int>();
			Array a = Enum.GetValues(typeof(SkillEnum));
			foreach (SkillEnum e in a) {   	
				// Every SkillEnum value gets a key at level 0, so the indexer assignment to
				// PLASMA_MAX below and later lookups by any skill find an existing entry.
				skillLevels.Add(e,0);
			}
			newLabelSkillStates = new Dictionary<SkillEnum, bool>();
			
			foreach (SkillEnum e in a) {   	
				newLabelSkillStates.Add(e,false);
			}
			
			newLabelStates = new Dictionary<NewLabelEnum, bool>();
			Array b = Enum.GetValues(typeof(NewLabelEnum));
			foreach (NewLabelEnum ee in b) {   	
				newLabelStates.Add(ee,false);
			}
			
			skillLevels[SkillEnum.PLASMA_MAX] = 3;
			puzzleDifficulty = DifficultySetting.MEDIUM;	
			shootDifficulty = DifficultySetting.MEDIUM;		
			isDifficultySetted = false;					
			researchPoints = 0;
			
			levelStoryStates = new Dictionary<String, LevelStoryState>();
			for (int i = 1; i<31; i++) {   								/** Init 30story levels*/
				// Creates keys "Story1" through "Story30"; addLevelState uses Dictionary.Add, so a
				// repeated name would throw.
				addLevelState("Story" + i);
			}
			
			// Starts empty and is filled by hintManager.saveHintStates just before each
			// serialization.
			hintStates = new Dictionary<HintNameEnum, HintStateEnum>(); 	/**Hints states, never accessed directly*/
			
			storyLevelCompleted = 0;
			currentStoryLevel = 0;						/** Current story level*/
		}
		
		#endregion CONSTRUCTORS
		
		#region Serialize and deserialize
		
		/** Serial constructor*/		
		public AvatarConfSet(SerializationInfo info, StreamingContext ctxt) {
			// SerializationInfo.GetValue throws when a key is absent, so each name written in
			// GetObjectData must be read here under the same string, and data without one of these
			// keys will not load. slot is not stored, so its field initializer leaves it at -1
			// after loading.
			skillLevels = (Dictionary<SkillEnum, int>)info.GetValue("skillLevels", typeof(Dictionary<SkillEnum, int>));
			puzzleDifficulty = (DifficultySetting)info.GetValue("puzzleDifficulty", typeof(DifficultySetting));
			shootDifficulty = (DifficultySetting)info.GetValue("shootDifficulty", typeof(DifficultySetting));
			isDifficultySetted = (bool)info.GetValue("isDifficultySetted", typeof(bool));
			researchPoints = (int)info.GetValue("researchPoints", typeof(int));
			
			levelStoryStates = (Dictionary<String, LevelStoryState>)info.GetValue("levelStoryStates", typeof(Dictionary<String, LevelStoryState>));
					
			storyLevelCompleted = (int)info.GetValue("storyLevelCompleted", typeof(int));
			currentStoryLevel = (int)info.GetValue("currentStoryLevel", typeof(int));
			
			hintStates = (Dictionary<HintNameEnum, HintStateEnum>)info.GetValue("hintStates", typeof(Dictionary<HintNameEnum, HintStateEnum>));
			
			newLabelStates = (Dictionary<NewLabelEnum, bool>)info.GetValue("newLabelStates", typeof(Dictionary<NewLabelEnum, bool>));
			newLabelSkillStates = (Dictionary<SkillEnum, bool>)info.GetValue("newLabelSkillStates", typeof(Dictionary<SkillEnum, bool>));
			
			hasSeenCutscene = (bool[])info.GetValue("hasSeenCutscene", typeof(bool[]));
		}
		
		/** Make it serializable : store all fields*/
		public void GetObjectData(SerializationInfo info, StreamingContext ctxt) {
			info.AddValue("skillLevels", skillLevels);
			info.AddValue("puzzleDifficulty", puzzleDifficulty);
			info.AddValue("shootDifficulty", shootDifficulty);
			info.AddValue("isDifficultySetted", isDifficultySetted);
			info.AddValue("researchPoints", researchPoints);
			
			info.AddValue("levelStoryStates", levelStoryStates);
			
			info.AddValue("storyLevelCompleted", storyLevelCompleted);
			info.AddValue("currentStoryLevel", currentStoryLevel);
			
			// Save my current state
			Main.ROOT.hintManager.saveHintStates(this);
			info.AddValue("hintStates", hintStates);
			
			info.AddValue("newLabelStates", newLabelStates);
			info.AddValue("newLabelSkillStates", newLabelSkillStates);
			
			info.AddValue("hasSeenCutscene", hasSeenCutscene);
		}
		
		#endregion Serialize and deserialize
		
		//-------------- Story levels states
		
		/** Add a level state with given name*/
		public void addLevelState(String p_name) {
			levelStoryStates.Add(p_name, new LevelStoryState(p_name));
		}
		
		#region SERIALIZATION
					
		/** Return saved gamersave buffer*/
		public byte[] ToByteArray()
		{
			Main.ROOT.hintManager.saveHintStates(this);   // Save hints state before saving
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new VersionDeserializationBinder();
			using( var ms = new System.IO.MemoryStream() )
			{
				// bf.Serialize calls GetObjectData, which calls saveHintStates again, so on this
				// path hint states are copied twice.
				bf.Serialize( ms, this );			
				return ms.ToArray();
			}
		}
		
		/** Deserialize gamersave from buffer*/
		public static AvatarConfSet LoadFromByteArray(byte[] p_buffer)
		{
	        System.IO.Stream stream = new System.IO.MemoryStream(p_buffer);
	        BinaryFormatter         formatter = new BinaryFormatter();
			formatter.Binder = new VersionDeserializationBinder();
			
			// The cast assumes the buffer holds an AvatarConfSet graph; deserialization runs the
			// serialization constructor rather than the default one.
			AvatarConfSet avatarConf = (AvatarConfSet) formatter.Deserialize(stream);
			stream.Close();

			return avatarConf;
		}	
		
		/** Save gamersave to file*/
		public void Save(string filePath)
		{
	        // FileMode.Create overwrites any existing file at filePath.
	        System.IO.Stream stream = System.IO.File.Open(filePath, System.IO.FileMode.Create);
	        BinaryFormatter bformatter = new BinaryFormatter();
			bformatter.Binder = new VersionDeserializationBinder();
	        bformatter.Serialize(stream, this);
            stream.Close();
		}	
		
		/** Load from file*/
		public static AvatarConfSet Load(string filePath)
		{
	        // FileMode.Open throws if filePath does not exist.
	        System.IO.Stream stream = System.IO.File.Open(filePath, System.IO.FileMode.Open);
	        BinaryFormatter     bformatter = new BinaryFormatter();
			bformatter.Binder = new VersionDeserializationBinder();
			
			AvatarConfSet avatarConf = (AvatarConfSet) bformatter.Deserialize(stream);
				
			stream.Close();
			return avatarConf;
		}		
		
		#endregion SERIALIZATION		
	}
	
}
