/*
 * Declares threatDelegate, a void delegate taking the threat level as an int.
 */
namespace Transcripted.levels
{
	public delegate void threatDelegate(int p_threatLevel);
}
