/*
 * ComStatus states: closed, opening, closing, opened, interrupted, paused.
 */
namespace Transcripted.gui
{
	public enum ComStatus
	{
		CLOSED,
		IS_OPENING,
		IS_CLOSING,
		OPENED,
		INTERRUPTED,
		PAUSED
	}
}
