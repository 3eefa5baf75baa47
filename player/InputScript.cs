// The input script: one command a line, `FRAME COMMAND [ARGS]`; `#` starts a comment. Commands: button NAME, hold NAME,
// release NAME, axis NAME VALUE, mouse X Y, click [B], type TEXT (\n Enter, \b Backspace), joystick NAME, dump, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public sealed class InputScript
{
	private readonly Dictionary<int, List<string[]>> _commands = new Dictionary<int, List<string[]>>();

	public int lastFrame { get; private set; }

	public static InputScript Read( string[] p_lines )
	{
		InputScript script = new InputScript();
		foreach ( string raw in p_lines )
		{
			string line = raw.Contains( "#" ) ? raw.Substring( 0, raw.IndexOf( '#' ) ) : raw;
			string[] words = line.Trim().Split( new char[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries );
			if ( words.Length < 2 ) continue;
			int frame = int.Parse( words[ 0 ], CultureInfo.InvariantCulture );
			if ( !script._commands.ContainsKey( frame ) ) script._commands[ frame ] = new List<string[]>();
			script._commands[ frame ].Add( new string[] { words[ 1 ], words.Length > 2 ? words[ 2 ] : "" } );
			script.lastFrame = Math.Max( script.lastFrame, frame );
		}
		return script;
	}

	public IEnumerable<string[]> At( int p_frame )
	{
		List<string[]> commands;
		return _commands.TryGetValue( p_frame, out commands ) ? commands : new List<string[]>();
	}

	private static float Number( string p_text )
	{
		return float.Parse( p_text, NumberStyles.Float, CultureInfo.InvariantCulture );
	}

	/// <summary>Applies one command to the engine's input; the last word of `axis` is its value.</summary>
	public static void Apply( string[] p_command )
	{
		string args = p_command[ 1 ].Trim();
		switch ( p_command[ 0 ] )
		{
			case "button": InputFeed.Button( args ); break;
			case "hold": InputFeed.Hold( args ); break;
			case "release": InputFeed.Release( args ); break;
			case "axis":
				int space = args.LastIndexOf( ' ' );
				InputFeed.Axis( args.Substring( 0, space ), Number( args.Substring( space + 1 ) ) );
				break;
			case "mouse":
				string[] xy = args.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
				InputFeed.Mouse( Number( xy[ 0 ] ), Number( xy[ 1 ] ) );
				break;
			case "click": InputFeed.Click( args.Length == 0 ? 0 : int.Parse( args, CultureInfo.InvariantCulture ) ); break;
			case "type": InputFeed.Type( p_command[ 1 ].Replace( "\\n", "\n" ).Replace( "\\b", "\b" ) ); break;
			case "joystick": InputFeed.Joystick( args ); break;
			default: throw new FormatException( "unknown input command " + p_command[ 0 ] );
		}
	}
}
