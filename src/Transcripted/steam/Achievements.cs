
/*
 * Declares OnReceiveScoresCallback, which receives one SteamLeaderboardDatas value.
 */
using Transcripted.config;
using Transcripted.gui;
using Transcripted.ships;
using Transcripted.levels;

namespace Transcripted.steam
{
    public delegate void OnReceiveScoresCallback(SteamLeaderboardDatas p_leaderboardData);
}
