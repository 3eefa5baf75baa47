using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Runs the player as a program, with an input script, and gives back what it printed. Each run gets a new
/// home folder (PlayerPrefs, saves, the Steam stand-in's files) unless one is passed, so a later start can read what an
/// earlier one wrote.</summary>
public static class Player
{
	public static string NewHome( string p_playerPrefs = null )
	{
		string home = Path.Combine( Path.GetTempPath(), "player-" + Path.GetRandomFileName() );
		Directory.CreateDirectory( home );
		if ( p_playerPrefs != null )
		{
			Directory.CreateDirectory( Path.Combine( home, ".unity_stub" ) );
			File.WriteAllText( Path.Combine( home, ".unity_stub", "PlayerPrefs.txt" ), p_playerPrefs );
		}
		return home;
	}

	public static string Run( string p_args, string p_input, string p_home = null, Dictionary<string, string> p_settings = null )
	{
		string home = p_home ?? NewHome();
		string input = Path.Combine( home, "input.txt" );
		File.WriteAllText( input, p_input );
		ProcessStartInfo start = new ProcessStartInfo( "dotnet", "player.dll " + p_args + " --input " + input );
		start.WorkingDirectory = System.AppContext.BaseDirectory;
		start.RedirectStandardOutput = true;
		start.Environment[ "HOME" ] = home;
		start.Environment.Remove( "UNITY_PLAYERPREFS" );
		if ( p_settings != null )
		{
			foreach ( KeyValuePair<string, string> setting in p_settings ) start.Environment[ setting.Key ] = setting.Value;
		}
		using ( Process process = Process.Start( start ) )
		{
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output;
		}
	}

	/// <summary>The dump printed after a frame, up to the next line of the log.</summary>
	public static string Dump( string p_output, int p_frame )
	{
		int at = p_output.IndexOf( "[" + p_frame + "] dump\n" );
		Assert.True( at >= 0, "no dump at frame " + p_frame );
		int end = p_output.IndexOf( "\n[", at + 1 );
		return end < 0 ? p_output.Substring( at ) : p_output.Substring( at, end - at );
	}

	/// <summary>The frame of the first log line that reads p_line.</summary>
	public static int FrameOf( string p_output, string p_line )
	{
		Match m = Regex.Match( p_output, @"\[(\d+)\] " + Regex.Escape( p_line ) + "\n" );
		Assert.True( m.Success, "no line " + p_line );
		return int.Parse( m.Groups[ 1 ].Value );
	}
}
