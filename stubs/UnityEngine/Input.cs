// Stand-in for UnityEngine.Input: axes, virtual buttons, mouse and typed text, as the player's input script sets
// them through InputFeed.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<string> held = new HashSet<string>();
		internal static readonly HashSet<string> down = new HashSet<string>();
		internal static readonly HashSet<string> up = new HashSet<string>();
		internal static readonly bool[] mouseHeld = new bool[ 3 ];
		internal static readonly bool[] mouseDown = new bool[ 3 ];
		internal static readonly bool[] mouseUp = new bool[ 3 ];
		internal static readonly List<string> joysticks = new List<string>();
		internal static Vector3 mouse;
		internal static string typed = "";
		internal static readonly HashSet<string> releaseNext = new HashSet<string>();
		internal static readonly bool[] mouseReleaseNext = new bool[ 3 ];

		internal static void Reset()
		{
			releaseNext.Clear();
			axes.Clear();
			held.Clear();
			down.Clear();
			up.Clear();
			joysticks.Clear();
			for ( int i = 0; i < 3; i++ ) mouseHeld[ i ] = mouseDown[ i ] = mouseUp[ i ] = mouseReleaseNext[ i ] = false;
			mouse = Vector3.zero;
			typed = "";
		}

		public static Vector3 mousePosition { get { return mouse; } }
		public static string inputString { get { return typed; } }

		public static bool anyKeyDown
		{
			get { return down.Count > 0 || typed.Length > 0 || mouseDown[ 0 ] || mouseDown[ 1 ] || mouseDown[ 2 ]; }
		}

		public static float GetAxis( string p_name )
		{
			float value;
			// An axis name that was never fed gives 0 here, and a fed value comes back unchanged;
			// Unity throws for an axis not set up in its input settings and smooths keyboard axes
			// over time.
			return axes.TryGetValue( p_name, out value ) ? value : 0f;
		}

		public static bool GetButton( string p_name )
		{
			// Likewise a button name that was never fed reads as not held, where Unity throws for
			// a button not set up.
			return held.Contains( p_name );
		}

		public static bool GetButtonDown( string p_name )
		{
			return down.Contains( p_name );
		}

		public static bool GetMouseButton( int p_button )
		{
			return mouseHeld[ p_button ];
		}

		public static bool GetMouseButtonDown( int p_button )
		{
			return mouseDown[ p_button ];
		}

		public static bool GetMouseButtonUp( int p_button )
		{
			return mouseUp[ p_button ];
		}

		public static string[] GetJoystickNames()
		{
			return joysticks.ToArray();
		}
	}

	/// <summary>The stand-in's input feed (not a Unity class): the player applies its input script through it before
	/// each frame.</summary>
	public static class InputFeed
	{
		/// <summary>Starts a frame: last frame's presses end, and one-frame buttons and clicks come up.</summary>
		public static void BeginFrame()
		{
			Input.down.Clear();
			Input.up.Clear();
			Input.typed = "";
			foreach ( string name in Input.releaseNext )
			{
				Input.held.Remove( name );
				Input.up.Add( name );
			}
			Input.releaseNext.Clear();
			for ( int i = 0; i < 3; i++ )
			{
				Input.mouseDown[ i ] = false;
				Input.mouseUp[ i ] = Input.mouseReleaseNext[ i ];
				if ( Input.mouseReleaseNext[ i ] ) Input.mouseHeld[ i ] = false;
				Input.mouseReleaseNext[ i ] = false;
			}
		}

		public static void Button( string p_name )
		{
			Hold( p_name );
			Input.releaseNext.Add( p_name );
		}

		public static void Hold( string p_name )
		{
			if ( Input.held.Add( p_name ) ) Input.down.Add( p_name );
		}

		public static void Release( string p_name )
		{
			if ( Input.held.Remove( p_name ) ) Input.up.Add( p_name );
		}

		public static void Axis( string p_name, float p_value )
		{
			Input.axes[ p_name ] = p_value;
		}

		public static void Mouse( float p_x, float p_y )
		{
			Input.mouse = new Vector3( p_x, p_y, 0f );
		}

		public static void Click( int p_button )
		{
			Input.mouseDown[ p_button ] = true;
			Input.mouseHeld[ p_button ] = true;
			Input.mouseReleaseNext[ p_button ] = true;
		}

		public static void Type( string p_text )
		{
			Input.typed += p_text;
		}

		public static void Joystick( string p_name )
		{
			Input.joysticks.Add( p_name );
		}
	}
}
