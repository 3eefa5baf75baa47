/*
 * Menu pad directions: NONE plus UP, RIGHT, DOWN and LEFT.
 */
namespace Transcripted.gui
{
	public enum MenuPadDirection
	{
		NONE,
		UP,
		RIGHT,
		DOWN,
		LEFT
	}

}
