/*
 * DNA colours, with NONE as the zero value, then six colours.
 */
namespace Transcripted.puzzle
{
	public enum DNA_Color
	{
		NONE,
		GREEN,
		BLUE,
		RED,
		YELLOW,
		PURPLE,
		WHITE
	}
}
