// Stand-in for UnityEngine.Application: a Linux standalone player whose data folder is the repository's `Assets`
// (or the folder the UNITY_DATA_PATH setting names).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		private static string _dataPath;

		public static string dataPath
		{
			get
			{
				// Read from the UNITY_DATA_PATH setting, or found by searching for an Assets
				// folder, unlike Unity, which gives the player's data folder.
				if ( _dataPath == null ) _dataPath = Environment.GetEnvironmentVariable( "UNITY_DATA_PATH" ) ?? FindAssets();
				return _dataPath;
			}
		}

		private static string FindAssets()
		{
			foreach ( string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory } )
			{
				for ( DirectoryInfo dir = new DirectoryInfo( start ); dir != null; dir = dir.Parent )
				{
					string assets = Path.Combine( dir.FullName, "Assets" );
					if ( Directory.Exists( Path.Combine( assets, "Resources" ) ) ) return assets;
				}
			}
			return Path.Combine( Directory.GetCurrentDirectory(), "Assets" );
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		public static string absoluteURL { get { return ""; } }

		public static void LoadLevel( string p_name )
		{
			Engine.RequestLevel( p_name );
		}

		public static void Quit()
		{
			Engine.RequestQuit();
		}

		public static void OpenURL( string p_url )
		{
			// Only logs the address, unlike Unity, which opens it.
			Engine.Log( "OpenURL: " + p_url );
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		LinuxPlayer = 13
	}
}
