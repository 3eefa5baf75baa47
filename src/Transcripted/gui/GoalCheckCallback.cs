/*
 * Declares goalCheckCallback, a parameterless delegate that returns a bool.
 */
namespace Transcripted.gui
{
	public delegate bool goalCheckCallback();
}
