using System;

namespace Transcripted.config{
	/// <summary>
	/// Saved state of one challenge level, kept in GlobalSave by level name: whether it can be
	/// played and the best score reached in it.
	/// </summary>
	[Serializable]
	public class LevelChallengeState{
		public string name;
		public bool isUnlocked;
		public int bestScore;

		public LevelChallengeState(String p_name) {
			name = p_name;
			isUnlocked = false;
			bestScore = 0;
		}
	}
}
