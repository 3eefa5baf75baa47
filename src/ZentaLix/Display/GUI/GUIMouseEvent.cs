namespace ZentaLix.Display.GUI
{
	/// <summary>
	/// Mouse event sent by UIDisplayList; x and y are screen pixels from the top left.
	/// </summary>
	public class GUIMouseEvent : GUIEvent
	{
		public const string ROLL_OVER = "rollOver";
		public const string ROLL_OUT = "rollOut";
		public const string DOWN = "mouseDown";
		public const string UP = "mouseUp";
		public const string CLICK = "click";
		public const string DRAG = "drag";
		public const string STOP_DRAG = "stopDrag";

		public float x;
		public float y;
		public float deltaX;
		public float deltaY;
		public UIComponent relatedTarget;
		public bool shiftKey;

		public GUIMouseEvent( string p_type, float p_x, float p_y, UIComponent p_relatedTarget, bool p_shiftKey ) : base( p_type )
		{
			x = p_x;
			y = p_y;
			relatedTarget = p_relatedTarget;
			shiftKey = p_shiftKey;
		}
	}
}
