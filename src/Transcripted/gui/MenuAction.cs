/*
 * Declares menuAction, a parameterless delegate returning void for menu items.
 */
namespace Transcripted.gui
{
	public delegate void menuAction();
}
