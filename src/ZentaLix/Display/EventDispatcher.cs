using System;
using System.Collections.Generic;

namespace ZentaLix.Display
{
	/// <summary>
	/// Keeps the listeners of each event type and calls those of the received event's type, in the
	/// order they were added.
	/// </summary>
	public class EventDispatcher
	{
		private Dictionary<string, List<ListenerCallback>> _listeners = new Dictionary<string, List<ListenerCallback>>();

		public bool receiveEvent( Event e )
		{
			List<ListenerCallback> listeners;
			if ( !_listeners.TryGetValue( e.type, out listeners ) ) return false;
			// A copy, so a listener may remove itself while the event is sent.
			foreach ( ListenerCallback listener in listeners.ToArray() ) listener( e );
			return true;
		}

		public void addEventListener( String type, ListenerCallback listener )
		{
			if ( !_listeners.ContainsKey( type ) ) _listeners[ type ] = new List<ListenerCallback>();
			_listeners[ type ].Add( listener );
		}

		public void removeEventListener( String type, ListenerCallback listener )
		{
			if ( _listeners.ContainsKey( type ) ) _listeners[ type ].Remove( listener );
		}
	}
}
