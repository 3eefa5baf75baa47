// Stand-in for the ManagedSteam Steamworks wrapper: user stats, achievements and leaderboards.
using System;
using ManagedSteam.CallbackStructures;
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	/// <summary>
	/// Requests queue their result, which Steam.Update hands to the matching event (the bool is
	/// the I/O-failure flag).
	/// </summary>
	public interface IStats
	{
		event Action<UserStatsReceived> UserStatsReceived;
		event Action<UserStatsStored> UserStatsStored;
		event Action<LeaderboardFindResult, bool> LeaderboardFindResult;
		event Action<LeaderboardScoreUploaded, bool> LeaderboardScoreUploaded;
		event Action<LeaderboardScoresDownloaded, bool> LeaderboardScoresDownloaded;

		bool RequestCurrentStats();
		bool StoreStats();
		bool SetAchievement(string p_name);
		bool ClearAchievement(string p_name);
		bool GetAchievement(string p_name, out bool p_achieved);

		void FindLeaderboard(string p_name);
		void UploadLeaderboardScore(LeaderboardHandle p_leaderboard, LeaderboardUploadScoreMethod p_method, int p_score, int[] p_details);
		void DownloadLeaderboardEntries(LeaderboardHandle p_leaderboard, LeaderboardDataRequest p_request, int p_start, int p_end);
		bool GetDownloadedLeaderboardEntry(LeaderboardEntriesHandle p_entries, int p_index, out LeaderboardEntry p_entry, int[] p_details);
		int GetLeaderboardEntryCount(LeaderboardHandle p_leaderboard);
	}
}
