/*
 * Declares SplashDelegate, a delegate with no parameters and no result.
 */
namespace Transcripted
{
	public delegate void SplashDelegate();

}
