// Stand-in for UnityEngine.PlayerPrefs: keys kept in a text file, $HOME/.unity_stub/PlayerPrefs.txt unless the
// UNITY_PLAYERPREFS setting names another; read on first use and written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> _values;

		private static string FilePath
		{
			get
			{
				// The engine keeps these in a platform store, such as the registry on Windows, not
				// in a file chosen by a setting.
				return Environment.GetEnvironmentVariable( "UNITY_PLAYERPREFS" )
					?? Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.UserProfile ), ".unity_stub", "PlayerPrefs.txt" );
			}
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if ( _values == null )
				{
					_values = new Dictionary<string, string>();
					if ( File.Exists( FilePath ) )
					{
						foreach ( string line in File.ReadAllLines( FilePath ) )
						{
							int tab = line.IndexOf( '\t' );
							if ( tab > 0 ) _values[ line.Substring( 0, tab ) ] = line.Substring( tab + 1 ).Replace( "\\n", "\n" );
						}
					}
				}
				return _values;
			}
		}

		/// <summary>Forgets what was read, so the next use reads the file again (a new run of the program).</summary>
		public static void Reload()
		{
			_values = null;
		}

		public static bool HasKey( string p_key )
		{
			return Values.ContainsKey( p_key );
		}

		public static int GetInt( string p_key )
		{
			return GetInt( p_key, 0 );
		}

		public static int GetInt( string p_key, int p_default )
		{
			string value;
			int result;
			return Values.TryGetValue( p_key, out value ) && int.TryParse( value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result ) ? result : p_default;
		}

		public static string GetString( string p_key )
		{
			return GetString( p_key, "" );
		}

		public static string GetString( string p_key, string p_default )
		{
			string value;
			return Values.TryGetValue( p_key, out value ) ? value : p_default;
		}

		public static void SetInt( string p_key, int p_value )
		{
			Set( p_key, p_value.ToString( CultureInfo.InvariantCulture ) );
		}

		public static void SetString( string p_key, string p_value )
		{
			Set( p_key, p_value );
		}

		private static void Set( string p_key, string p_value )
		{
			Values[ p_key ] = p_value;
			// Each change is written to the file at once, while the engine writes on Save or when
			// the application quits.
			Save();
		}

		public static void Save()
		{
			if ( _values == null ) return;
			Directory.CreateDirectory( Path.GetDirectoryName( FilePath ) );
			List<string> lines = new List<string>();
			foreach ( KeyValuePair<string, string> pair in _values ) lines.Add( pair.Key + "\t" + pair.Value.Replace( "\n", "\\n" ) );
			File.WriteAllLines( FilePath, lines );
		}
	}
}
