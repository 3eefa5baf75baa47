/*
 * Fade direction: none, fading in, or fading out.
 */
namespace Transcripted
{
	public enum FadeEnum
	{
		NONE,
		FADE_IN,
		FADE_OUT
	}
}
