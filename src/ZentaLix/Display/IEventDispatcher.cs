/*
 * Contract for display objects that take Event instances and keep listener callbacks per event
 * type string.
 */
using System;

namespace ZentaLix.Display
{
	public interface IEventDispatcher
	{
		bool receiveEvent( Event e );
		void addEventListener( String type, ListenerCallback listener );
		void removeEventListener( String type, ListenerCallback listener );
	}
}
