/*
 * Callback type that takes no arguments and returns nothing.
 */
namespace ZentaLix.Display.GUI
{
	public delegate void TextInputValidFunction();
}
