/*
 * Pause menu variants: DEFAULT or HINT, numbered 0 and 1.
 */
namespace Transcripted
{
	public enum InGamePauseMenu
	{
		DEFAULT,
		HINT
	}

}
