// Stand-in for the ManagedSteam Steamworks wrapper: where the stand-in keeps its state, under
// $HOME/.steam_stub, with the folder computed at each call so that HOME can be redirected.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	internal static class StubFiles
	{
		private const string DEFAULT_USER = "76561190000000001 Player";

		public static string Root
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".steam_stub"); }
		}

		/// <summary>Full path of a file under the root, its folder created.</summary>
		public static string PathOf(params string[] p_parts)
		{
			string l_path = Path.Combine(Root, Path.Combine(p_parts));
			Directory.CreateDirectory(Path.GetDirectoryName(l_path));
			return l_path;
		}

		/// <summary>The logged-on user from user.txt ("id name"), written with defaults when absent.</summary>
		public static KeyValuePair<SteamID, string> ReadUser()
		{
			string l_path = PathOf("user.txt");
			if (!File.Exists(l_path))
			{
				File.WriteAllText(l_path, DEFAULT_USER + "\n");
			}
			List<KeyValuePair<SteamID, string>> l_users = ReadPeople(l_path);
			if (l_users.Count == 0)
			{
				throw new InvalidDataException(l_path + " must hold \"id name\"");
			}
			return l_users[0];
		}

		/// <summary>The friends listed in friends.txt, one "id name" a line; none when absent.</summary>
		public static List<KeyValuePair<SteamID, string>> ReadFriends()
		{
			return ReadPeople(PathOf("friends.txt"));
		}

		private static List<KeyValuePair<SteamID, string>> ReadPeople(string p_path)
		{
			List<KeyValuePair<SteamID, string>> l_people = new List<KeyValuePair<SteamID, string>>();
			if (!File.Exists(p_path))
			{
				return l_people;
			}
			foreach (string l_line in File.ReadAllLines(p_path))
			{
				string l_trimmed = l_line.Trim();
				int l_space = l_trimmed.IndexOf(' ');
				string l_id = l_space < 0 ? l_trimmed : l_trimmed.Substring(0, l_space);
				ulong l_value;
				if (ulong.TryParse(l_id, NumberStyles.None, CultureInfo.InvariantCulture, out l_value))
				{
					string l_name = l_space < 0 ? l_id : l_trimmed.Substring(l_space + 1).Trim();
					l_people.Add(new KeyValuePair<SteamID, string>(new SteamID(l_value), l_name));
				}
			}
			return l_people;
		}
	}
}
