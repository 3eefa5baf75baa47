/*
 * Level kinds: STORY or CHALLENGE, numbered 0 and 1.
 */
namespace Transcripted.levels
{
	public enum LevelType
	{
		STORY,
		CHALLENGE
	}
}
