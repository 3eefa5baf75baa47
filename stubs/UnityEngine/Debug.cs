// Stand-in for UnityEngine.Debug: every line goes to standard output, prefixed by its frame number.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		// The player is a development build, so the scripts' development logs show.
		public static bool isDebugBuild { get { return true; } }

		public static void Log( object p_message )
		{
			Engine.Log( Text( p_message ) );
		}

		public static void LogWarning( object p_message )
		{
			Engine.Log( "Warning: " + Text( p_message ) );
		}

		public static void LogError( object p_message )
		{
			Engine.Log( "Error: " + Text( p_message ) );
		}

		public static void LogError( object p_message, Object p_context )
		{
			LogError( p_message );
		}

		public static void LogException( Exception p_exception )
		{
			Engine.Log( "Exception: " + p_exception );
		}

		private static string Text( object p_message )
		{
			return p_message == null ? "Null" : p_message.ToString();
		}
	}
}
