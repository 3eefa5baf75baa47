// Stand-in for the ManagedSteam Steamworks wrapper: names of the user and of the friends in $HOME/.steam_stub/friends.txt.
using System.Collections.Generic;
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	public class SteamFriends
	{
		private readonly Steam _steam;

		internal SteamFriends(Steam p_steam)
		{
			_steam = p_steam;
		}

		/// <summary>The user's own name, a friend's name, or else the id as text.</summary>
		public string GetFriendPersonaName(SteamID p_user)
		{
			if (p_user == _steam.UserID)
			{
				return _steam.UserName;
			}
			foreach (KeyValuePair<SteamID, string> l_friend in StubFiles.ReadFriends())
			{
				if (l_friend.Key == p_user)
				{
					return l_friend.Value;
				}
			}
			return p_user.ToString();
		}
	}
}
