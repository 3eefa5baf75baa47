/*
 * Splash scaling modes: PIXEL_PERFECT or FIT_TO_SCREEN, numbered 0 and 1.
 */
namespace Transcripted
{
	public enum SplashDisplay
	{
		PIXEL_PERFECT,
		FIT_TO_SCREEN
	}

}
