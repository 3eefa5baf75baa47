/*
 * Holds one campaign's saved progress (nine skill upgrade levels, a test integer list, two
 * difficulty choices and a map of per-level story states) and serializes it through ISerializable
 * with hand-written name/value pairs. The parameterless constructor supplies the starting values
 * for a new game. The serialization constructor rebuilds an instance by reading entries back under
 * the same string keys that GetObjectData writes, so the two methods must stay in step: a key
 * written under one name and read under another fails at load time.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Transcripted.config
{
[Serializable()]
public class SaveData : ISerializable
{

	/// <summary>
	/// Upgrade levels stored as plain integers; no range is enforced here, and a new save starts
	/// them at the values set in the parameterless constructor.
	/// </summary>
	public int skill_max_hp_level;
	public int skill_max_shield_level;
	public int skill_acceleration_level;
	public int skill_max_energy_level;
	public int skill_plasma_level;
	public int skill_missile_level;
	public int skill_laser_level;
	public int skill_energy_boost_from_dna_level;
	public int skill_ghost_acceleration_level;

	public List<int> testListInt;

	/// <summary>
	/// Difficulty choices for the puzzle and shooter parts; a new save sets both to HARD.
	/// </summary>
	public DifficultySetting puzzleDifficulty;
	public DifficultySetting shootDifficulty;



	/// <summary>
	/// Keyed by string; the parameterless constructor does not assign it, so a new SaveData holds
	/// null here until other code fills it.
	/// </summary>
	public Dictionary<string,LevelStoryState> levelStoryStates;
	/// <summary>
	/// New-game defaults: plasma starts at level 3, laser at 1, every other skill at 0.
	/// </summary>
	public SaveData()
	{
			List<int> list = new List<int>();
			list.Add(1);
			list.Add(2);
			list.Add(3);
			this.testListInt = list;
			this.skill_max_hp_level = 0;
			this.skill_max_shield_level = 0;
			this.skill_acceleration_level = 0;
			this.skill_max_energy_level = 0;
			this.skill_plasma_level = 3;
			this.skill_missile_level = 0;
			this.skill_laser_level = 1;
			this.skill_energy_boost_from_dna_level = 0;
			this.skill_ghost_acceleration_level = 0;

			this.puzzleDifficulty = DifficultySetting.HARD;
			this.shootDifficulty = DifficultySetting.HARD;
		
	}

	/// <summary>
	/// Deserialization constructor, called by the formatter instead of the parameterless one, so
	/// any field it does not read keeps its type default (0 or null) rather than the new-game
	/// values.
	/// </summary>
	public SaveData(SerializationInfo info, StreamingContext ctxt)
	{
			List<int> list = new List<int>();
			list.Add(1);
			list.Add(2);
			list.Add(3);
			this.testListInt = list;

			// Each GetValue needs an entry with exactly this name; SerializationInfo.GetValue
			// throws SerializationException when the name is absent, so data written without a key
			// cannot be loaded by this constructor.
			this.skill_max_hp_level = (int)info.GetValue("skill_max_hp_level", typeof(int));
			this.skill_max_shield_level = (int)info.GetValue("skill_max_shield_level", typeof(int));
			this.skill_acceleration_level = (int)info.GetValue("skill_acceleration_level", typeof(int));
			this.skill_max_energy_level = (int)info.GetValue("skill_max_energy_level", typeof(int));
			this.skill_plasma_level = (int)info.GetValue("skill_plasma_level", typeof(int));
			this.skill_missile_level = (int)info.GetValue("skill_missile_level", typeof(int));
			this.skill_laser_level = (int)info.GetValue("skill_laser_level", typeof(int));
			this.skill_energy_boost_from_dna_level = (int)info.GetValue("skill_energy_boost_from_dna_level", typeof(int));
			this.skill_ghost_acceleration_level = (int)info.GetValue("skill_ghost_acceleration_level", typeof(int));
			this.testListInt = (List<int>)info.GetValue("testListInt", typeof(List<int>));

			this.puzzleDifficulty = (DifficultySetting)info.GetValue("puzzleDifficulty", typeof(DifficultySetting));

			this.levelStoryStates = (Dictionary<string,LevelStoryState>)info.GetValue("levelStoryStates", typeof(Dictionary<string,LevelStoryState>));
	}

	//Custom GetObjectData method called during serialization
	public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
	{
			// These key strings form the stored format; renaming one breaks loading of saves
			// written under the old name.
			info.AddValue("skill_max_hp_level", this.skill_max_hp_level);
			info.AddValue("skill_max_shield_level", this.skill_max_shield_level);
			info.AddValue("skill_acceleration_level", this.skill_acceleration_level);
			info.AddValue("skill_max_energy_level", this.skill_max_energy_level);
			info.AddValue("skill_plasma_level", this.skill_plasma_level);
			info.AddValue("skill_missile_level", this.skill_missile_level);
			info.AddValue("skill_laser_level", this.skill_laser_level);
			info.AddValue("skill_energy_boost_from_dna_level", this.skill_energy_boost_from_dna_level);
			info.AddValue("skill_ghost_acceleration_level", this.skill_ghost_acceleration_level);

			info.AddValue("testListInt", testListInt);
			info.AddValue("puzzleDifficulty", this.puzzleDifficulty);
			info.AddValue("levelStoryStates", this.levelStoryStates);

	}
}
}
