// Stand-in for the ManagedSteam Steamworks wrapper: achievements kept in
// $HOME/.steam_stub/achievements.txt (one name a line) and leaderboards in
// $HOME/.steam_stub/leaderboards/<name>.txt ("userId score" lines), ranked by score, highest first.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ManagedSteam.CallbackStructures;
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	internal class SteamStats : IStats
	{
		private readonly Steam _steam;
		/// <summary>Earned achievements; null until RequestCurrentStats.</summary>
		private HashSet<string> _achievements;
		/// <summary>Leaderboard names; a handle is its index + 1.</summary>
		private readonly List<string> _boards = new List<string>();
		private readonly Dictionary<ulong, LeaderboardEntry[]> _downloads = new Dictionary<ulong, LeaderboardEntry[]>();

		public event Action<UserStatsReceived> UserStatsReceived;
		public event Action<UserStatsStored> UserStatsStored;
		public event Action<LeaderboardFindResult, bool> LeaderboardFindResult;
		public event Action<LeaderboardScoreUploaded, bool> LeaderboardScoreUploaded;
		public event Action<LeaderboardScoresDownloaded, bool> LeaderboardScoresDownloaded;

		public SteamStats(Steam p_steam)
		{
			_steam = p_steam;
		}

		public bool RequestCurrentStats()
		{
			string l_path = StubFiles.PathOf("achievements.txt");
			IEnumerable<string> l_lines = File.Exists(l_path) ? File.ReadAllLines(l_path) : new string[0];
			_achievements = new HashSet<string>(l_lines.Select(l => l.Trim()).Where(l => l.Length > 0));
			UserStatsReceived l_result = new UserStatsReceived { GameID = _steam.AppID, Result = Result.OK };
			_steam.Post(() => UserStatsReceived?.Invoke(l_result));
			return true;
		}

		public bool StoreStats()
		{
			if (_achievements == null)
			{
				return false;
			}
			UserStatsStored l_result = new UserStatsStored { GameID = _steam.AppID, Result = Result.OK };
			try
			{
				File.WriteAllLines(StubFiles.PathOf("achievements.txt"), _achievements.OrderBy(a => a, StringComparer.Ordinal));
			}
			catch (IOException)
			{
				l_result.Result = Result.Fail;
			}
			_steam.Post(() => UserStatsStored?.Invoke(l_result));
			return true;
		}

		public bool SetAchievement(string p_name)
		{
			if (_achievements == null || string.IsNullOrWhiteSpace(p_name))
			{
				return false;
			}
			_achievements.Add(p_name.Trim());
			return true;
		}

		public bool ClearAchievement(string p_name)
		{
			if (_achievements == null || string.IsNullOrWhiteSpace(p_name))
			{
				return false;
			}
			_achievements.Remove(p_name.Trim());
			return true;
		}

		public bool GetAchievement(string p_name, out bool p_achieved)
		{
			p_achieved = _achievements != null && p_name != null && _achievements.Contains(p_name.Trim());
			return _achievements != null;
		}

		/// <summary>Opens the leaderboard, creating its file when absent.</summary>
		public void FindLeaderboard(string p_name)
		{
			LeaderboardFindResult l_result = new LeaderboardFindResult();
			if (!string.IsNullOrEmpty(p_name) && p_name != "." && p_name != ".." && p_name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && p_name.IndexOf('\\') < 0)
			{
				string l_path = StubFiles.PathOf("leaderboards", p_name + ".txt");
				File.AppendAllText(l_path, "");
				if (!_boards.Contains(p_name))
				{
					_boards.Add(p_name);
				}
				l_result.Leaderboard.Value = (ulong)(_boards.IndexOf(p_name) + 1);
				l_result.LeaderboardFound = 1;
			}
			_steam.Post(() => LeaderboardFindResult?.Invoke(l_result, false));
		}

		public void UploadLeaderboardScore(LeaderboardHandle p_leaderboard, LeaderboardUploadScoreMethod p_method, int p_score, int[] p_details)
		{
			LeaderboardScoreUploaded l_result = new LeaderboardScoreUploaded { Score = p_score };
			string l_path = BoardPath(p_leaderboard);
			if (l_path != null)
			{
				List<LeaderboardEntry> l_entries = Ranked(l_path);
				int l_index = l_entries.FindIndex(e => e.User == _steam.UserID);
				l_result.RankPrevious = l_index + 1;
				// KeepBest here replaces only a strictly higher score. In Steam, "best" follows
				// the board's sort method, so on an ascending board a lower score would win.
				if (l_index < 0 || p_method != LeaderboardUploadScoreMethod.KeepBest || p_score > l_entries[l_index].Score)
				{
					if (l_index >= 0)
					{
						l_entries.RemoveAt(l_index);
					}
					l_entries.Add(new LeaderboardEntry { User = _steam.UserID, Score = p_score });
					l_entries = Ranked(l_entries);
					File.WriteAllLines(l_path, l_entries.Select(e => e.User + " " + e.Score.ToString(CultureInfo.InvariantCulture)));
				}
				l_result.RankNew = l_entries.FindIndex(e => e.User == _steam.UserID) + 1;
				l_result.Success = 1;
			}
			_steam.Post(() => LeaderboardScoreUploaded?.Invoke(l_result, false));
		}

		/// <summary>
		/// Global: ranks p_start..p_end (1-based). GlobalAroundUser: the user's rank plus p_start..p_end,
		/// shifted to stay within the board (none when the user has no score). Friends: the user and
		/// the friends of friends.txt that have a score, whatever the range. Entries keep their global rank.
		/// </summary>
		public void DownloadLeaderboardEntries(LeaderboardHandle p_leaderboard, LeaderboardDataRequest p_request, int p_start, int p_end)
		{
			string l_path = BoardPath(p_leaderboard);
			List<LeaderboardEntry> l_entries = l_path != null ? Ranked(l_path) : new List<LeaderboardEntry>();
			int l_first = p_start, l_last = p_end;
			if (p_request == LeaderboardDataRequest.Friends)
			{
				HashSet<SteamID> l_ids = new HashSet<SteamID>(StubFiles.ReadFriends().Select(f => f.Key));
				l_ids.Add(_steam.UserID);
				l_entries = l_entries.Where(e => l_ids.Contains(e.User)).ToList();
				l_first = 1;
				l_last = l_entries.Count;
			}
			else if (p_request == LeaderboardDataRequest.GlobalAroundUser)
			{
				int l_rank = l_entries.FindIndex(e => e.User == _steam.UserID) + 1;
				l_first = l_rank == 0 ? 1 : l_rank + p_start;
				l_last = l_rank == 0 ? 0 : l_rank + p_end;
				if (l_first < 1)
				{
					l_last += 1 - l_first;
					l_first = 1;
				}
				if (l_last > l_entries.Count)
				{
					l_first = Math.Max(1, l_first - (l_last - l_entries.Count));
				}
			}
			l_first = Math.Max(1, l_first);
			l_last = Math.Min(l_last, l_entries.Count);
			LeaderboardEntry[] l_page = l_entries.Skip(l_first - 1).Take(Math.Max(0, l_last - l_first + 1)).ToArray();
			ulong l_handle = (ulong)_downloads.Count + 1;
			_downloads[l_handle] = l_page;
			LeaderboardScoresDownloaded l_result = new LeaderboardScoresDownloaded { EntryCount = l_page.Length };
			l_result.Entries.Value = l_handle;
			_steam.Post(() => LeaderboardScoresDownloaded?.Invoke(l_result, false));
		}

		/// <summary>No details are stored, so p_details is left as it is.</summary>
		public bool GetDownloadedLeaderboardEntry(LeaderboardEntriesHandle p_entries, int p_index, out LeaderboardEntry p_entry, int[] p_details)
		{
			LeaderboardEntry[] l_page;
			bool l_found = _downloads.TryGetValue(p_entries.Value, out l_page) && p_index >= 0 && p_index < l_page.Length;
			p_entry = l_found ? l_page[p_index] : new LeaderboardEntry();
			return l_found;
		}

		public int GetLeaderboardEntryCount(LeaderboardHandle p_leaderboard)
		{
			string l_path = BoardPath(p_leaderboard);
			return l_path != null ? Ranked(l_path).Count : 0;
		}

		private string BoardPath(LeaderboardHandle p_leaderboard)
		{
			ulong l_index = p_leaderboard.Value;
			return l_index >= 1 && l_index <= (ulong)_boards.Count ? StubFiles.PathOf("leaderboards", _boards[(int)l_index - 1] + ".txt") : null;
		}

		private static List<LeaderboardEntry> Ranked(string p_path)
		{
			List<LeaderboardEntry> l_entries = new List<LeaderboardEntry>();
			foreach (string l_line in File.Exists(p_path) ? File.ReadAllLines(p_path) : new string[0])
			{
				string[] l_fields = l_line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				ulong l_id;
				int l_score;
				if (l_fields.Length == 2 && ulong.TryParse(l_fields[0], NumberStyles.None, CultureInfo.InvariantCulture, out l_id)
					&& int.TryParse(l_fields[1], NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l_score))
				{
					l_entries.Add(new LeaderboardEntry { User = new SteamID(l_id), Score = l_score });
				}
			}
			return Ranked(l_entries);
		}

		/// <summary>Sorts by score, highest first, equal scores in their present order, and numbers the ranks.</summary>
		private static List<LeaderboardEntry> Ranked(List<LeaderboardEntry> p_entries)
		{
			// Every board here ranks highest score first. Real Steam leaderboards each carry an
			// ascending or descending sort method, which this stub does not model.
			List<LeaderboardEntry> l_sorted = p_entries.OrderByDescending(e => e.Score).ToList();
			for (int i = 0; i < l_sorted.Count; i++)
			{
				LeaderboardEntry l_entry = l_sorted[i];
				l_entry.Rank = i + 1;
				l_sorted[i] = l_entry;
			}
			return l_sorted;
		}
	}
}
