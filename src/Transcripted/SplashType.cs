/*
 * Splash kinds: a plain SPLASH or a CUTSCENE, numbered 0 and 1.
 */
namespace Transcripted
{
	public enum SplashType
	{
		SPLASH,
		CUTSCENE
	}
}
