/*
 * Damage categories from BASE through PUSH, as plain sequential values.
 */
namespace Transcripted.bullets
{
	public enum DamageType
	{
		BASE,
		TOXIN,
		EMP,
		GHOST,
		SNARE,
		BURNING,
		ENERGY,
		THREAT,
		PUSH
	}

}
