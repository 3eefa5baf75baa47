/*
 * Pick-up kinds: none, satellite, three XP tiers, energy, weapon.
 */
namespace Transcripted.pickUps
{
	public enum PickUpType
	{
		NONE,
		SATELLITE,
		XP1,
		XP2,
		XP3,
		ENERGY,
		WEAPON
	}

}
