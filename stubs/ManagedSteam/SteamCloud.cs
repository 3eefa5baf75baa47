// Stand-in for the ManagedSteam Steamworks wrapper: cloud files kept in $HOME/.steam_stub/cloud.
using System;
using System.IO;

namespace ManagedSteam
{
	public class SteamCloud
	{
		internal SteamCloud()
		{
		}

		public bool IsEnabledForAccount()
		{
			return true;
		}

		public bool IsEnabledForApplication()
		{
			return true;
		}

		/// <summary>Writes the whole file; false when the name is invalid or the write fails.</summary>
		public bool Write(string p_name, byte[] p_data)
		{
			string l_path = FilePath(p_name);
			if (l_path == null)
			{
				return false;
			}
			try
			{
				File.WriteAllBytes(l_path, p_data);
				return true;
			}
			catch (IOException)
			{
				return false;
			}
		}

		public bool Exists(string p_name)
		{
			string l_path = FilePath(p_name);
			return l_path != null && File.Exists(l_path);
		}

		/// <summary>Size in bytes, 0 when the file is absent.</summary>
		public int GetSize(string p_name)
		{
			return Exists(p_name) ? (int)new FileInfo(FilePath(p_name)).Length : 0;
		}

		/// <summary>Reads at most p_buffer.Length bytes into p_buffer; returns the count read.</summary>
		public int Read(string p_name, byte[] p_buffer)
		{
			if (!Exists(p_name))
			{
				return 0;
			}
			byte[] l_data = File.ReadAllBytes(FilePath(p_name));
			int l_count = Math.Min(l_data.Length, p_buffer.Length);
			Array.Copy(l_data, p_buffer, l_count);
			return l_count;
		}

		/// <summary>Cloud names are relative ("/Saves/Save.cjc" is cloud/Saves/Save.cjc); ".." is refused.</summary>
		private static string FilePath(string p_name)
		{
			string l_name = (p_name ?? "").Replace('\\', '/').TrimStart('/');
			if (l_name.Length == 0 || Array.IndexOf(l_name.Split('/'), "..") >= 0)
			{
				return null;
			}
			return StubFiles.PathOf("cloud", l_name);
		}
	}
}
