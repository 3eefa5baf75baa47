/*
 * Popup kinds: confirm, achievement, message, alert, numbered 0 to 3.
 */
namespace Transcripted.gui
{
	public enum POPUP_TYPE
	{
		CONFIRM,
		ACHIEVEMENT,
		MESSAGE,
		ALERT,
	}
}
