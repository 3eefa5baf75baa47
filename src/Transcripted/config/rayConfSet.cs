/*
 * Describes a ray's duration, rotation speed, width and skin, plus seven damage amounts. The
 * constructor copies each argument and packs the damages into one array.
 */
using Transcripted.bullets;

namespace Transcripted.config
{
    public class rayConfSet
    {
        public int duration;
        public float rotationSpeed;
        public int width;
        public string raySkin;

        public int BASE_DMG;
        public int TOXIN_DMG;
        public int ENERGY_DMG;
        public int EMP_DMG;
        public int GHOST_DMG;
        public int SNARE_DMG;
        public int BURNING_DMG;
        public Damage[] damages;

        /// <summary>
        /// Has no optional arguments and no impact effect, unlike bulletConfSet, so callers must
        /// pass all eleven values.
        /// </summary>
        public rayConfSet(int p_duration, float p_rotationSpeed, int p_width, string p_raySkin, int p_BASE_DMG, int p_TOXIN_DMG, int p_ENERGY_DMG, int p_EMP_DMG, int p_GHOST_DMG, int p_SNARE_DMG, int p_BURNING_DMG)
        {
            duration = p_duration;
            rotationSpeed = p_rotationSpeed;
            width = p_width;
            raySkin = p_raySkin;

            BASE_DMG = p_BASE_DMG;
            TOXIN_DMG = p_TOXIN_DMG;
            ENERGY_DMG = p_ENERGY_DMG;
            EMP_DMG = p_EMP_DMG;
            GHOST_DMG = p_GHOST_DMG;
            SNARE_DMG = p_SNARE_DMG;
            BURNING_DMG = p_BURNING_DMG;
            // Built in the fixed order BASE, TOXIN, ENERGY, EMP, GHOST, SNARE, BURNING. Later
            // edits to the int fields are not reflected here.
            damages = new[] { new Damage(DamageType.BASE, BASE_DMG), new Damage(DamageType.TOXIN, TOXIN_DMG), new Damage(DamageType.ENERGY, ENERGY_DMG), new Damage(DamageType.EMP, EMP_DMG), new Damage(DamageType.GHOST, GHOST_DMG), new Damage(DamageType.SNARE, SNARE_DMG), new Damage(DamageType.BURNING, BURNING_DMG) };

        }
    }
}
