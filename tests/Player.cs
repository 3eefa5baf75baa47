using System.Diagnostics;
using System.IO;

/// <summary>Runs the player as a program, with an input script, and gives back what it printed.</summary>
public static class Player
{
	public static string Run( string p_args, string p_input )
	{
		string dir = Path.Combine( Path.GetTempPath(), "player-" + Path.GetRandomFileName() );
		Directory.CreateDirectory( dir );
		string input = Path.Combine( dir, "input.txt" );
		File.WriteAllText( input, p_input );
		ProcessStartInfo start = new ProcessStartInfo( "dotnet", "player.dll " + p_args + " --input " + input );
		start.WorkingDirectory = System.AppContext.BaseDirectory;
		start.RedirectStandardOutput = true;
		start.Environment[ "HOME" ] = dir;
		start.Environment[ "UNITY_PLAYERPREFS" ] = Path.Combine( dir, "PlayerPrefs.txt" );
		using ( Process process = Process.Start( start ) )
		{
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output;
		}
	}
}
