// The player: builds the scene asked for, then runs frames, applying the input script before each one.
// dotnet run --project player -- [--scene Launcher|Activation|Main] [--script TYPE] [--input FILE] [--frames N]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	private static string _script;

	public static int Main( string[] p_args )
	{
		string scene = "Launcher", input = null;
		int frames = -1;
		for ( int i = 0; i + 1 < p_args.Length; i += 2 )
		{
			switch ( p_args[ i ] )
			{
				case "--scene": scene = p_args[ i + 1 ]; break;
				case "--script": _script = p_args[ i + 1 ]; scene = "Script"; break;
				case "--input": input = p_args[ i + 1 ]; break;
				case "--frames": frames = int.Parse( p_args[ i + 1 ], CultureInfo.InvariantCulture ); break;
				default: Console.Error.WriteLine( "unknown option " + p_args[ i ] ); return 2;
			}
		}
		InputScript commands = input == null ? new InputScript() : InputScript.Read( File.ReadAllLines( input ) );
		if ( frames < 0 && input != null ) frames = commands.lastFrame;
		// The game's scripts, as the engine loads them before the first scene.
		System.Reflection.Assembly.Load( "Assembly-CSharp" );
		Engine.sceneBuilder = Scenes.Build;
		Engine.LoadScene( scene == "Script" ? "Script:" + _script : scene );
		for ( int frame = 1; frames < 0 || frame <= frames; frame++ )
		{
			InputFeed.BeginFrame();
			bool dump = false, quit = false;
			foreach ( string[] command in commands.At( frame ) )
			{
				if ( command[ 0 ] == "dump" ) dump = true;
				else if ( command[ 0 ] == "quit" ) quit = true;
				else InputScript.Apply( command );
			}
			Engine.Frame();
			if ( dump ) Engine.Dump();
			if ( quit || Engine.quitRequested ) break;
		}
		Engine.Shutdown();
		return 0;
	}
}
