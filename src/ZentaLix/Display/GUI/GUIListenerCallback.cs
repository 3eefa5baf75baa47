/*
 * Delegate type that GUI event listeners are called with.
 */
namespace ZentaLix.Display.GUI
{
	public delegate void GUIListenerCallback( GUIEvent e );
}
