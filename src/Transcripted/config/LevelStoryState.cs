/*
 * Holds one story level's saved progress: its name, best scores keyed by medal, and whether it has
 * been completed.
 */
using System;
using System.Collections.Generic;
using Transcripted.levels;

namespace Transcripted.config{
	[Serializable]
	public class LevelStoryState{
		public string name;
		public Dictionary<MedalsEnum,int> bestScores;
		public bool completed;

		public LevelStoryState(String p_name) {
			name = p_name;
			bestScores = new Dictionary<MedalsEnum, int>();
			completed = false;
		}
	}
}
