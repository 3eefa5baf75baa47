/*
 * Initialisation stages in declaration order, from NOT_STARTED through COMPLETED.
 */
namespace Transcripted
{
	public enum InitState
	{
		NOT_STARTED,
		BASE_INIT,
		BUILD_ASSETS,
		COMPLETED
	}
}
