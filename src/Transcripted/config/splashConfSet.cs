/*
 * Describes an area effect: which kinds it collides with, tint, duration, radius with growth, and
 * seven damage amounts, packed into damages by the constructor. The constructor leaves
 * cooldownDuration and energyCost at their default of 0, so they hold other values only if
 * something assigns them afterward.
 */
using UnityEngine;
using Transcripted.bullets;

namespace Transcripted.config
{
    public class splashConfSet
    {
        public CollideType collideType;
        public int cooldownDuration;
        public int energyCost;

        public int duration;
        public int collideRadius;
        public int collideRadiusGrowth;

        public int BASE_DMG;
        public int TOXIN_DMG;
        public int ENERGY_DMG;
        public int EMP_DMG;
        public int GHOST_DMG;
        public int SNARE_DMG;
        public int BURNING_DMG;
        public Damage[] damages;
        public Color tint;

        /// <summary>
        /// The twelve arguments are positional ints after the type and tint, so a misplaced value
        /// silently lands in the wrong damage kind.
        /// </summary>
        public splashConfSet(CollideType p_collideType, Color p_tint, int p_duration, int p_collideRadius, int p_collideRadiusGrowth, int p_BASE_DMG, int p_TOXIN_DMG, int p_ENERGY_DMG, int p_EMP_DMG, int p_GHOST_DMG, int p_SNARE_DMG, int p_BURNING_DMG)
        {
            collideType = p_collideType;
            tint = p_tint;
            duration = p_duration;
            collideRadius = p_collideRadius;
            collideRadiusGrowth = p_collideRadiusGrowth;

            BASE_DMG = p_BASE_DMG;
            TOXIN_DMG = p_TOXIN_DMG;
            ENERGY_DMG = p_ENERGY_DMG;
            EMP_DMG = p_EMP_DMG;
            GHOST_DMG = p_GHOST_DMG;
            SNARE_DMG = p_SNARE_DMG;
            BURNING_DMG = p_BURNING_DMG;
            // Seven entries in fixed order from BASE to BURNING, copied once; later field writes
            // do not change them.
            damages = new[] { new Damage(DamageType.BASE, BASE_DMG), new Damage(DamageType.TOXIN, TOXIN_DMG), new Damage(DamageType.ENERGY, ENERGY_DMG), new Damage(DamageType.EMP, EMP_DMG), new Damage(DamageType.GHOST, GHOST_DMG), new Damage(DamageType.SNARE, SNARE_DMG), new Damage(DamageType.BURNING, BURNING_DMG) };

        }
    }
}
