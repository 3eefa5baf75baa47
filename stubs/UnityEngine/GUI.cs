// Stand-in for the engine's immediate-mode GUI (GUI, GUIStyle, GUISkin, Event): controls answer the input script's
// clicks and typing; nothing is drawn, but the controls of the last frame are listed by the player's `dump`.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class GUI
	{
		private static readonly List<string> _drawn = new List<string>();
		private static readonly List<string> _lastDrawn = new List<string>();
		private static int _controlId;
		private static int _focusedField = -1;

		public static Color contentColor = Color.white;

		internal static void Reset()
		{
			_drawn.Clear();
			_lastDrawn.Clear();
			_focusedField = -1;
		}

		/// <summary>Calls the scripts' OnGUI once for this frame's input event, if any, then once to repaint.</summary>
		internal static void RunFrame( Action p_callAll )
		{
			List<EventType> events = new List<EventType>();
			if ( Input.GetMouseButtonDown( 0 ) ) events.Add( EventType.MouseDown );
			if ( Input.inputString.Length > 0 ) events.Add( EventType.KeyDown );
			events.Add( EventType.Repaint );
			_drawn.Clear();
			foreach ( EventType type in events )
			{
				Event.current = new Event( type );
				_controlId = 0;
				p_callAll();
			}
			_lastDrawn.Clear();
			_lastDrawn.AddRange( _drawn );
		}

		internal static void Dump( TextWriter p_out )
		{
			foreach ( string control in _lastDrawn ) p_out.WriteLine( "  gui " + control );
		}

		private static bool Clicked( Rect p_rect, string p_kind, string p_text )
		{
			_controlId++;
			if ( Event.current == null ) return false;
			if ( Event.current.type == EventType.Repaint )
			{
				_drawn.Add( p_kind + " \"" + p_text + "\" " + p_rect );
				return false;
			}
			Vector2 mouse = new Vector2( Input.mousePosition.x, Screen.height - Input.mousePosition.y );
			// Unity's GUI.Button and Toggle fire when the mouse is released over the control after
			// a press on it; this stub fires on the press itself, in the frame of the click.
			if ( Event.current.type == EventType.MouseDown && p_rect.Contains( mouse ) )
			{
				Event.current.type = EventType.Used;
				return true;
			}
			return false;
		}

		public static bool Button( Rect p_rect, string p_text )
		{
			return Clicked( p_rect, "Button", p_text );
		}

		public static bool Button( Rect p_rect, string p_text, GUIStyle p_style )
		{
			return Clicked( p_rect, "Button", p_text );
		}

		public static bool Button( Rect p_rect, Texture p_image, GUIStyle p_style )
		{
			return Clicked( p_rect, "Button", p_image == null ? "" : p_image.name );
		}

		public static void Label( Rect p_rect, string p_text )
		{
			// Labels here go through the same click check, so a label under the mouse uses up the
			// MouseDown and any control drawn after it at that spot gets no click; Unity's labels
			// take no input.
			Clicked( p_rect, "Label", p_text );
		}

		public static void Label( Rect p_rect, string p_text, GUIStyle p_style )
		{
			Clicked( p_rect, "Label", p_text );
		}

		public static bool Toggle( Rect p_rect, bool p_value, string p_text, GUIStyle p_style )
		{
			return Clicked( p_rect, "Toggle " + ( p_value ? "[x]" : "[ ]" ), p_text ) ? !p_value : p_value;
		}

		public static string TextField( Rect p_rect, string p_text )
		{
			int id = _controlId + 1;
			if ( Clicked( p_rect, "TextField", p_text ) ) _focusedField = id;
			if ( Event.current != null && Event.current.type == EventType.KeyDown && _focusedField == id )
			{
				foreach ( char c in Input.inputString )
				{
					if ( c == '\b' ) { if ( p_text.Length > 0 ) p_text = p_text.Substring( 0, p_text.Length - 1 ); }
					else if ( c != '\n' && c != '\r' ) p_text += c;
				}
			}
			return p_text;
		}

		public static string TextField( Rect p_rect, string p_text, GUIStyle p_style )
		{
			return TextField( p_rect, p_text );
		}

		/// <summary>A field that takes no typing beyond p_maxLength characters.</summary>
		public static string TextField( Rect p_rect, string p_text, int p_maxLength )
		{
			string text = TextField( p_rect, p_text );
			return text.Length > p_maxLength && text.Length > p_text.Length ? text.Substring( 0, Math.Max( p_maxLength, p_text.Length ) ) : text;
		}
	}

	public sealed class Event
	{
		public static Event current { get; internal set; }
		public EventType type;

		internal Event( EventType p_type )
		{
			type = p_type;
		}
	}

	public enum EventType
	{
		MouseDown = 0,
		KeyDown = 4,
		Repaint = 7,
		Used = 12
	}

	public class GUIStyle
	{
		public RectOffset padding = new RectOffset( 0, 0, 0, 0 );
		public RectOffset margin = new RectOffset( 0, 0, 0, 0 );
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	/// <summary>Nothing is drawn, so the offsets given are not kept.</summary>
	public class RectOffset
	{
		public RectOffset( int p_left, int p_right, int p_top, int p_bottom )
		{
		}
	}

	public sealed class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
		public GUIStyle button = new GUIStyle();
		public GUIStyle textField = new GUIStyle();
		public GUIStyle toggle = new GUIStyle();
	}

	public sealed class Font : Object
	{
	}

	public enum TextAnchor
	{
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5
	}
}
