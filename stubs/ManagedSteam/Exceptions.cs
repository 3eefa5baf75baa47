// Stand-in for the ManagedSteam Steamworks wrapper: the exceptions Steam.Initialize can throw.
using System;

namespace ManagedSteam.Exceptions
{
	/// <summary>Initialize was called again before ReleaseManagedResources or Shutdown.</summary>
	public class AlreadyLoadedException : Exception
	{
		public AlreadyLoadedException(string p_message) : base(p_message)
		{
		}
	}

	/// <summary>No Steam client: the environment variable STEAM_STUB is "off".</summary>
	public class SteamInitializeFailedException : Exception
	{
		public SteamInitializeFailedException(string p_message) : base(p_message)
		{
		}
	}

	/// <summary>Declared for the callers' catch clauses; this stand-in has no interface versions to fail.</summary>
	public class SteamInterfaceInitializeFailedException : Exception
	{
	}
}
