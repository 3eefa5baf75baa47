/*
 * Central tuning table for ships: per-level stat ladders, movement factors, collision masks,
 * resistances and a few thresholds, all read directly by name. Members marked const are fixed at
 * compile time and copied into every caller, while the static fields (the damage arrays and
 * resistances) can be changed at runtime and are shared by every reader.
 */
using UnityEngine;
using Transcripted.bullets;

namespace Transcripted.config
{
    public class ShipConfig
    {
        //STATS BASE
        public const int SA_MaxHP_Level_0 = 1000;
        /// <summary>
        /// Six levels, 0 to 5, rising 200 per level from 1000 to 2000; the energy and shield
        /// ladders below use the same steps.
        /// </summary>
        public const int SA_MaxHP_Level_1 = 1200;
        public const int SA_MaxHP_Level_2 = 1400;
        public const int SA_MaxHP_Level_3 = 1600;
        public const int SA_MaxHP_Level_4 = 1800;
        public const int SA_MaxHP_Level_5 = 2000;

        public const int SA_MaxEnergy_Level_0 = 1000;
        public const int SA_MaxEnergy_Level_1 = 1200;
        public const int SA_MaxEnergy_Level_2 = 1400;
        public const int SA_MaxEnergy_Level_3 = 1600;
        public const int SA_MaxEnergy_Level_4 = 1800;
        public const int SA_MaxEnergy_Level_5 = 2000;

        public const int SA_MaxShield_Level_0 = 1000;
        public const int SA_MaxShield_Level_1 = 1200;
        public const int SA_MaxShield_Level_2 = 1400;
        public const int SA_MaxShield_Level_3 = 1600;
        public const int SA_MaxShield_Level_4 = 1800;
        public const int SA_MaxShield_Level_5 = 2000;

        public const int SA_DNAEnergyCostPerFrame = 3;
        public const int SA_RegenEnergy = 8;

        /// <summary>
        /// Only levels 0 to 3 exist for this ladder, rising 100 per level from 300 to 600.
        /// </summary>
        public const int SA_DNA_RestoreEnergy_Level_0 = 300;
        public const int SA_DNA_RestoreEnergy_Level_1 = 400;
        public const int SA_DNA_RestoreEnergy_Level_2 = 500;
        public const int SA_DNA_RestoreEnergy_Level_3 = 600;
        public const float SA_DecelerationFactor = 0.7f;
        /// <summary>
        /// Acceleration rises 0.2 per level, from 2.0 at level 0 to 3.0 at level 5; the ghost
        /// ladder below spans 0.6 to 1.6 with the same step.
        /// </summary>
        public const float SA_Acceleration_Level_0 = 2.0f;
        public const float SA_Acceleration_Level_1 = 2.2f;
        public const float SA_Acceleration_Level_2 = 2.4f;
        public const float SA_Acceleration_Level_3 = 2.6f;
        public const float SA_Acceleration_Level_4 = 2.8f;
        public const float SA_Acceleration_Level_5 = 3.0f;

        public const float SA_Ghost_Acceleration_Level_0 = 0.6f;
        public const float SA_Ghost_Acceleration_Level_1 = 0.8f;
        public const float SA_Ghost_Acceleration_Level_2 = 1.0f;
        public const float SA_Ghost_Acceleration_Level_3 = 1.2f;
        public const float SA_Ghost_Acceleration_Level_4 = 1.4f;
        public const float SA_Ghost_Acceleration_Level_5 = 1.6f;

        public const int SA_projectileDNASpeed = 16;
        /// <summary>
        /// These three arrays start empty and, being static and not readonly, can be replaced or
        /// filled at runtime; any change is seen by every reader.
        /// </summary>
        public static Damage[] SA_projectileDNADamages1 = { };
        public static Damage[] SA_projectileDNADamages2 = { };
        public static Damage[] SA_projectileDNADamages3 = { };
        public const int SA_DNA_SHIELD_ABSORB = 50;
        public const int SA_CURE_DURATION = 60;
        public const float SA_SNARE_DECELERATION_FACTOR = 0.1f;
        public const int SA_RegenShield = 2;
        public const int SA_ShieldRegenFreezeDuration = 300;
        public const int SA_grabPickupRadius = 100;
        public const int SA_maxSatellites = 3;

        /// <summary>
        /// Masks are built by OR-ing CollideType values; the ghost variant below drops AVATAR and
        /// adds GHOST while keeping SHIELD and HACKER.
        /// </summary>
        public const CollideType SA_CollideTypes = CollideType.AVATAR | CollideType.SHIELD | CollideType.HACKER;

        public const CollideType SA_CollideWith = CollideType.OPPONENT | CollideType.OBSTACLE | CollideType.BOSS | CollideType.DNA_CUBE
            | CollideType.HACK_ZONE | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH | CollideType.PICK_UP;
        public const CollideType SA_GhostCollideTypes = CollideType.SHIELD | CollideType.GHOST | CollideType.HACKER;
        /// <summary>
        /// The bullet and ray masks hold the same three values; the splash mask leaves out
        /// OBSTACLE.
        /// </summary>
        public const CollideType SA_BulletCollideWith = CollideType.OPPONENT | CollideType.OBSTACLE | CollideType.BOSS;
        public const CollideType SA_RayCollideWith = CollideType.OPPONENT | CollideType.OBSTACLE | CollideType.BOSS;
        public const CollideType SA_SplashCollideWith = CollideType.OPPONENT | CollideType.BOSS;

        /// <summary>
        /// Resistances are static floats, all 0 here; TURRET_SNARE_RESIS below is the only nonzero
        /// value in the class.
        /// </summary>
        public static float SA_BASE_RESIS = 0;
        public static float SA_TOXIN_RESIS = 0;
        public static float SA_ENERGY_RESIS = 0;
        public static float SA_EMP_RESIS = 0;
        public static float SA_GHOST_RESIS = 0;
        public static float SA_SNARE_RESIS = 0;
        public static float SA_BURNING_RESIS = 0;

        public const int healthLow = 333;
        public const int energyLow = 142;
        public const int shieldLow = 200;
        public const int SAT_shootCooldown = 4;
        public const float SAT_rotationSpeed = 2.5f;

        /// <summary>
        /// Acceleration 0.1 with a 0.95 deceleration factor; the mid-boss values at the end use the
        /// same factor with 0.2 acceleration.
        /// </summary>
        public const float SO_Acceleration = 0.1f;
        public const float SO_DecelerationFactor = 0.95f;
        /// <summary>
        /// These SO_ masks hold the same values that OneEyeBlob writes inline in its constructor,
        /// so editing one set does not update the other.
        /// </summary>
        public const CollideType SO_CollideTypes = CollideType.OPPONENT;
        public const CollideType SO_CollideWith = CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH;
        public const CollideType SO_BulletCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
        public const CollideType SO_RayCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
        public const CollideType SO_SplashCollideWith = CollideType.AVATAR;
        public static float TURRET_BASE_RESIS = 0;
        public static float TURRET_TOXIN_RESIS = 0;
        public static float TURRET_ENERGY_RESIS = 0;
        public static float TURRET_EMP_RESIS = 0;
        public static float TURRET_GHOST_RESIS = 0;
        public static float TURRET_SNARE_RESIS = 1;
        public static float TURRET_BURNING_RESIS = 0;

        public const int TURRET_BaseHP = 2000;

        /// <summary>
        /// Obstacles carry both the OPPONENT and OBSTACLE bits, and their collide-with mask is the
        /// only one here that includes DNA_PROJECTILE.
        /// </summary>
        public const CollideType obstaclesCollideTypes = CollideType.OPPONENT | CollideType.OBSTACLE;
        public const CollideType obstaclesCollideWith = CollideType.AVATAR | CollideType.OPPONENT | CollideType.BULLET |
            CollideType.RAY | CollideType.SPLASH | CollideType.DNA_PROJECTILE;

        public const float midBoss_acceleration = 0.2f;
        public const float midBoss_decelerationFactor = 0.95f;
        public const int midBoss_HP = 1000;
    }
}
