/*
 * Delegate type that IEventDispatcher listeners are called with, taking the Event.
 */
namespace ZentaLix.Display
{
	public delegate void ListenerCallback( Event e );
}
