/*
 * DNA effects: none, completion, unstable, toxic, weapon, numbered 0 to 4.
 */
namespace Transcripted.puzzle
{
	public enum DNA_Effect
	{
		NONE,
		COMPLETION,
		UNSTABLE,
		TOXIC,
		WEAPON
	}
}
