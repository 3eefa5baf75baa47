// Stand-in for the ManagedSteam Steamworks wrapper: the results that Steam.Update hands to the IStats events.
using ManagedSteam.SteamTypes;

namespace ManagedSteam.CallbackStructures
{
	public struct UserStatsReceived
	{
		public ulong GameID;
		public Result Result;
	}

	public struct UserStatsStored
	{
		public ulong GameID;
		public Result Result;
	}

	public struct LeaderboardFindResult
	{
		public LeaderboardHandle Leaderboard;
		/// <summary>1 when found or created, 0 otherwise.</summary>
		public int LeaderboardFound;
	}

	public struct LeaderboardScoreUploaded
	{
		/// <summary>1 when stored, 0 otherwise.</summary>
		public int Success;
		public int Score;
		public int RankNew;
		/// <summary>0 when the user had no entry.</summary>
		public int RankPrevious;
	}

	public struct LeaderboardScoresDownloaded
	{
		public LeaderboardEntriesHandle Entries;
		public int EntryCount;
	}
}
