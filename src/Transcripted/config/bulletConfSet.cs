/*
 * Bundles one projectile's speed, collide radius, skin, impact effect and seven damage amounts.
 * The constructor copies each argument and also packs the amounts into damages, one Damage per
 * DamageType.
 */
using UnityEngine;
using Transcripted.bullets;

namespace Transcripted.config
{
    public class bulletConfSet
    {
        public float velocity;
        public int collideRadius;
        public float radialSpeed;
        public string bulletSkin;
        public string fxImpactId;

        public int BASE_DMG;
        public int TOXIN_DMG;
        public int ENERGY_DMG;
        public int EMP_DMG;
        public int GHOST_DMG;
        public int SNARE_DMG;
        public int BURNING_DMG;
        public Damage[] damages;
        /// <summary>
        /// The optional arguments default to 0 and "FX_blueimpactQuick". To pick another effect by
        /// position, a caller must also pass radialSpeed.
        /// </summary>
        public bulletConfSet(float p_velocity, int p_collideRadius, string p_bulletSkin, int p_BASE_DMG, int p_TOXIN_DMG, int p_ENERGY_DMG, int p_EMP_DMG, int p_GHOST_DMG, int p_SNARE_DMG, int p_BURNING_DMG, float p_radialSpeed = 0, string p_fxImpactId = "FX_blueimpactQuick")
        {
            velocity = p_velocity;
            radialSpeed = p_radialSpeed;
            collideRadius = p_collideRadius;
            bulletSkin = p_bulletSkin;
            fxImpactId = p_fxImpactId;

            BASE_DMG = p_BASE_DMG;
            TOXIN_DMG = p_TOXIN_DMG;
            ENERGY_DMG = p_ENERGY_DMG;
            EMP_DMG = p_EMP_DMG;
            GHOST_DMG = p_GHOST_DMG;
            SNARE_DMG = p_SNARE_DMG;
            BURNING_DMG = p_BURNING_DMG;
            // Built once, in the fixed order BASE, TOXIN, ENERGY, EMP, GHOST, SNARE, BURNING,
            // zeros included. Because the ints are copied into it, later writes to BASE_DMG and
            // the others do not update this array.
            damages = new[] { new Damage(DamageType.BASE, BASE_DMG), new Damage(DamageType.TOXIN, TOXIN_DMG), new Damage(DamageType.ENERGY, ENERGY_DMG), new Damage(DamageType.EMP, EMP_DMG), new Damage(DamageType.GHOST, GHOST_DMG), new Damage(DamageType.SNARE, SNARE_DMG), new Damage(DamageType.BURNING, BURNING_DMG) };

        }
    }
}
