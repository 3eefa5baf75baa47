namespace ZentaLix.Display.GUI
{
	/// <summary>
	/// How a TextField lines up its lines within the text block: to the left, centred or to the
	/// right; the text always starts at the top.
	/// </summary>
	public enum Align
	{
		LEFT,
		CENTER,
		RIGHT,
		TOP = LEFT,
		TOP_LEFT = LEFT,
		LEFT_TOP = LEFT,
		MIDDLE = CENTER,
		TOP_RIGHT = RIGHT
	}
}
