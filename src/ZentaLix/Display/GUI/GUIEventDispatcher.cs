using System.Collections.Generic;

namespace ZentaLix.Display.GUI
{
	/// <summary>
	/// Keeps the listeners of each GUI event type and calls those of the received event's type, in
	/// the order they were added.
	/// </summary>
	public class GUIEventDispatcher
	{
		private Dictionary<string, List<GUIListenerCallback>> _listeners = new Dictionary<string, List<GUIListenerCallback>>();

		public bool receiveEvent( GUIEvent e )
		{
			List<GUIListenerCallback> listeners;
			if ( !_listeners.TryGetValue( e.type, out listeners ) ) return false;
			// A copy, so a listener may remove itself while the event is sent.
			foreach ( GUIListenerCallback listener in listeners.ToArray() ) listener( e );
			return true;
		}

		public void addEventListener( string type, GUIListenerCallback listener )
		{
			if ( !_listeners.ContainsKey( type ) ) _listeners[ type ] = new List<GUIListenerCallback>();
			_listeners[ type ].Add( listener );
		}

		public void removeEventListener( string type, GUIListenerCallback listener )
		{
			if ( _listeners.ContainsKey( type ) ) _listeners[ type ].Remove( listener );
		}
	}
}
