// Stand-in for the ManagedSteam Steamworks wrapper: the session. It is on unless the environment
// variable STEAM_STUB is "off"; its user comes from $HOME/.steam_stub/user.txt. Requests queue
// their callbacks, and Update fires them, as the Steam client does.
using System;
using System.Collections.Generic;
using ManagedSteam.Exceptions;
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	public class Steam
	{
		public delegate void ExceptionDelegate(Exception e);

		/// <summary>The Steamworks SDK's example application id: callbacks carry it as their GameID.</summary>
		private const uint APP_ID = 480;

		private static bool s_loaded;

		private readonly Queue<Action> _callbacks = new Queue<Action>();

		/// <summary>Raised with an exception thrown by a callback handler during Update.</summary>
		public event ExceptionDelegate ExceptionThrown;

		public uint AppID { get; private set; }
		public SteamUser User { get; private set; }
		public IStats Stats { get; private set; }
		public SteamCloud Cloud { get; private set; }
		public SteamFriends Friends { get; private set; }

		internal bool IsOpen { get; private set; }
		internal SteamID UserID { get; private set; }
		internal string UserName { get; private set; }

		private Steam()
		{
			KeyValuePair<SteamID, string> l_user = StubFiles.ReadUser();
			UserID = l_user.Key;
			UserName = l_user.Value;
			AppID = APP_ID;
			User = new SteamUser(this);
			Stats = new SteamStats(this);
			Cloud = new SteamCloud();
			Friends = new SteamFriends(this);
			IsOpen = true;
		}

		public static Steam Initialize()
		{
			if (s_loaded)
			{
				throw new AlreadyLoadedException("Steam is already initialized; call ReleaseManagedResources or Shutdown first.");
			}
			if (string.Equals(Environment.GetEnvironmentVariable("STEAM_STUB"), "off", StringComparison.OrdinalIgnoreCase))
			{
				throw new SteamInitializeFailedException("No Steam client is running (STEAM_STUB=off).");
			}
			Steam l_steam = new Steam();
			s_loaded = true;
			return l_steam;
		}

		/// <summary>Fires the callbacks queued before this call; those they queue wait for the next Update.</summary>
		public void Update()
		{
			for (int l_count = _callbacks.Count; l_count > 0 && IsOpen; l_count--)
			{
				Action l_callback = _callbacks.Dequeue();
				try
				{
					l_callback();
				}
				catch (Exception e) when (ExceptionThrown != null)
				{
					ExceptionThrown(e);
				}
			}
		}

		public void Shutdown()
		{
			Close();
		}

		public void ReleaseManagedResources()
		{
			Close();
		}

		internal void Post(Action p_callback)
		{
			if (IsOpen)
			{
				_callbacks.Enqueue(p_callback);
			}
		}

		private void Close()
		{
			if (IsOpen)
			{
				IsOpen = false;
				_callbacks.Clear();
				s_loaded = false;
			}
		}
	}
}
