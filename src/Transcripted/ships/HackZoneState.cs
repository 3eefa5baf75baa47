/*
 * Hack zone states: NEUTRAL, AVATAR or OPPONENT, numbered 0 to 2.
 */
namespace Transcripted.ships
{
	public enum HackZoneState
	{
		NEUTRAL,
		AVATAR,
		OPPONENT
	}

}
