/*
 * Bubble sizes: NONE, SMALL, MEDIUM and BIG, numbered 0 to 3.
 */
using Transcripted.ships;

namespace Transcripted.pickUps
{
	public enum BubbleType
	{
		NONE,
		SMALL,
		MEDIUM,
		BIG
	}

}
