/*
 * Hint states in order: UNDISCOVERED, UNREAD, READ, numbered 0 to 2.
 */
namespace Transcripted.gui
{
	public enum HintStateEnum
	{
		UNDISCOVERED,
		UNREAD,
		READ
	}

}
