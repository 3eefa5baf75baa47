/*
 * Declares popupCallback, a void delegate receiving one bool named p_valid.
 */
namespace Transcripted.gui
{
	public delegate void popupCallback(bool p_valid);
}
