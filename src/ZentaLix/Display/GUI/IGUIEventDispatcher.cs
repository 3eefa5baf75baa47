/*
 * Contract for GUI objects that take GUIEvent instances and keep listener callbacks per event type
 * string.
 */
namespace ZentaLix.Display.GUI
{
	public interface IGUIEventDispatcher
	{
		bool receiveEvent( GUIEvent e );
		void addEventListener( string type, GUIListenerCallback listener );
		void removeEventListener( string type, GUIListenerCallback listener );
	}
}
