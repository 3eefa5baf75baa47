/*
 * Skill identifiers by area: speeds, snare and toxin resistance, DNA shots, life, shield, energy,
 * loot, weapon maximums, hacking, satellites.
 */
namespace Transcripted.gui
{
	public enum SkillEnum
	{
		AVATAR_SPEED,
		GHOST_SPEED,
		RESIST_SNARE,
		DNA_SHOOT_SPEED,
		DNA_SHOOT_DAMAGES,
		LIFE_MAX,
		RESIST_TOXINS,
		SHIELD_MAX,
		SHIELD_RADIUS,
		SHIELD_REGEN,
		SHIELD_DNA_ABSORB,
		SHIELD_COOLDOWN,
		ENERGY_MAX,
		ENERGY_BOOST_FROM_DNA,
		ENERGY_CONSUMPTION_FROM_DNA,
		RP_LOOT_FROM_MOBS,
		PLASMA_MAX,
		MISSILE_MAX,
		LASER_MAX,
		TOXIN_MAX,
		EMP_MAX,
		HACKING_SPEED,
		SATELLITE_MAX
	}

}
