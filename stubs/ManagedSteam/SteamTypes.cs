// Stand-in for the ManagedSteam Steamworks wrapper: the value types of the Steamworks API.
namespace ManagedSteam.SteamTypes
{
	/// <summary>Result codes, numbered as Steamworks numbers them.</summary>
	public enum Result
	{
		OK = 1,
		Fail = 2
	}

	/// <summary>Which entries DownloadLeaderboardEntries returns.</summary>
	public enum LeaderboardDataRequest
	{
		/// <summary>Ranks start..end, 1-based.</summary>
		Global = 0,
		/// <summary>start..end are offsets from the user's own rank.</summary>
		GlobalAroundUser = 1,
		/// <summary>The same request under the other name the callers use.</summary>
		AroundUser = GlobalAroundUser,
		/// <summary>The user and the friends, start and end ignored.</summary>
		Friends = 2
	}

	public enum LeaderboardUploadScoreMethod
	{
		/// <summary>A score lower than the stored one leaves the stored one.</summary>
		KeepBest = 1
	}

	public struct SteamID
	{
		private readonly ulong _id;

		public SteamID(ulong p_id)
		{
			_id = p_id;
		}

		public ulong AsUInt64
		{
			get { return _id; }
		}

		public static bool operator ==(SteamID p_a, SteamID p_b)
		{
			return p_a._id == p_b._id;
		}

		public static bool operator !=(SteamID p_a, SteamID p_b)
		{
			return p_a._id != p_b._id;
		}

		public override bool Equals(object p_other)
		{
			return p_other is SteamID && ((SteamID)p_other)._id == _id;
		}

		public override int GetHashCode()
		{
			return _id.GetHashCode();
		}

		public override string ToString()
		{
			return _id.ToString();
		}
	}

	/// <summary>A leaderboard found by FindLeaderboard (0 is no leaderboard).</summary>
	public struct LeaderboardHandle
	{
		internal ulong Value;
	}

	/// <summary>One batch of entries from DownloadLeaderboardEntries.</summary>
	public struct LeaderboardEntriesHandle
	{
		internal ulong Value;
	}

	public struct LeaderboardEntry
	{
		public SteamID User;
		/// <summary>Global rank, 1-based.</summary>
		public int Rank;
		public int Score;
	}
}
