/*
 * A GUI event, handed by its type to a GUIEventDispatcher's listeners.
 */
namespace ZentaLix.Display.GUI
{
	public class GUIEvent
	{
		public string type;
		public UIComponent target;
		public bool isPropagating = true;

		public GUIEvent( string p_type )
		{
			type = p_type;
		}
	}
}
