/*
 * Claw phases from RETRACTED through PREPARE, DIVING and WAIT to RECTRACTING.
 */
namespace Transcripted.ships
{
	public enum ClawState
	{
		RETRACTED,
		PREPARE,
		DIVING,
		WAIT,
		RECTRACTING
	}
}
