/*
 * Declares TimerDelegate, a delegate with no parameters returning void.
 */
namespace Transcripted
{
	public delegate void TimerDelegate();

}
