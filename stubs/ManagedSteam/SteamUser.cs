// Stand-in for the ManagedSteam Steamworks wrapper: the logged-on user of the session.
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	public class SteamUser
	{
		private readonly Steam _steam;

		internal SteamUser(Steam p_steam)
		{
			_steam = p_steam;
		}

		/// <summary>True while the session is open (Initialize succeeded, no Shutdown yet).</summary>
		public bool IsLoggedOn()
		{
			return _steam.IsOpen;
		}

		public SteamID GetSteamID()
		{
			return _steam.UserID;
		}
	}
}
