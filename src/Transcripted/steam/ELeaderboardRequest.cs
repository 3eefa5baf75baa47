/*
 * Internal leaderboard request kinds: find leaderboard, update score, download entries.
 */
namespace Transcripted.steam
{
	internal enum ELeaderboardRequest
	{
		FIND_LEADERBOARD,
		UPDATE_SCORE,
		DOWNLOAD_ENTRIES
	}
}
