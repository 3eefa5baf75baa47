/*
 * Holds the tuning numbers for combat: per-tier cooldowns and costs for the avatar's weapons, plus
 * prebuilt bulletConfSet, rayConfSet and splashConfSet objects for avatar, boss and opponent
 * shots. The const values are fixed when compiled. The static fields can be reassigned at run
 * time, and each static conf field is one shared object, so changing its fields affects every
 * reader. Tiers are separate fields named _1 to _6, or _1 to _3 for EMP, not entries in a table,
 * so adding a tier means adding new fields.
 */
using System;

using Transcripted;
using Transcripted.bullets;
using UnityEngine;

using Random = System.Random;


namespace Transcripted.config
{
    /// <summary>
    /// class containing constants of the different weapons and bullets.
    /// </summary>
    class WeaponConfig
    {
        //penalty for HP boarders when part of avatar is over them
        public const int AVATAR_HP_BURNING_FACTOR = 2;

        /// <summary>
        /// Twice AVATAR_HP_BURNING_FACTOR (4 against 2), so the shield is penalised at double the
        /// rate of HP.
        /// </summary>
        public const int AVATAR_SHIELD_BURNING_FACTOR = 4;

        //soak for HP boarder for when entities are over it         
        public const int ENTITY_HP_BURNING_SOAK = 5;

        /// <summary>
        /// Widths rise by 4 from 8 to 28, cooldown falls from 28 to 21, and cost stays 350 at every
        /// tier. AVATAR_RAY_1 to _6 repeat these widths as separate literals, so changing one set
        /// does not change the other.
        /// </summary>
        public const int Laser_1_WIDTH = 8;
        public const int Laser_1_COOLDOWN = 28;
        public const int Laser_1_COST = 350;
        public const int Laser_2_WIDTH = 12;
        public const int Laser_2_COOLDOWN = 26;
        public const int Laser_2_COST = 350;
        public const int Laser_3_WIDTH = 16;
        public const int Laser_3_COOLDOWN = 24;
        public const int Laser_3_COST = 350;
        public const int Laser_4_WIDTH = 20;
        public const int Laser_4_COOLDOWN = 23;
        public const int Laser_4_COST = 350;
        public const int Laser_5_WIDTH = 24;
        public const int Laser_5_COOLDOWN = 22;
        public const int Laser_5_COST = 350;
        public const int Laser_6_WIDTH = 28;
        public const int Laser_6_COOLDOWN = 21;
        public const int Laser_6_COST = 350;

        /// <summary>
        /// Cooldown drops by 30 per tier (210, 180, 150), while cost stays 1.
        /// </summary>
        public const int EMP_1_COOLDOWN = 210;
        public const int EMP_1_COST = 1;
        public const int EMP_2_COOLDOWN = 180;
        public const int EMP_2_COST = 1;
        public const int EMP_3_COOLDOWN = 150;
        public const int EMP_3_COST = 1;

        #region base weapon configuration
        /// <summary>
        /// Cooldown is 3 at every tier; cost is 40 for tiers 1 to 3, then rises by 5 per tier to
        /// 55.
        /// </summary>
        public static int BaseWeapon_1_COOLDOWN = 3;
        public static int BaseWeapon_1_COST = 40;
        public static int BaseWeapon_2_COOLDOWN = 3;
        public static int BaseWeapon_2_COST = 40;
        public static int BaseWeapon_3_COOLDOWN = 3;
        public static int BaseWeapon_3_COST = 40;
        public static int BaseWeapon_4_COOLDOWN = 3;
        public static int BaseWeapon_4_COST = 45;
        public static int BaseWeapon_5_COOLDOWN = 3;
        public static int BaseWeapon_5_COST = 50;
        public static int BaseWeapon_6_COOLDOWN = 3;
        public static int BaseWeapon_6_COST = 55;

        /// <summary>
        /// Velocity 20, collide radius 2, and only BASE_DMG set (9, 11, 13). radialSpeed and the
        /// impact effect fall back to the constructor defaults of 0 and "FX_blueimpactQuick".
        /// </summary>
        public static bulletConfSet PLASMA_BLUE1 = new bulletConfSet(20, 2, "bullets_plasma_blue1", 9, 0, 0, 0, 0, 0, 0);
        public static bulletConfSet PLASMA_BLUE2 = new bulletConfSet(20, 2, "bullets_plasma_blue2", 11, 0, 0, 0, 0, 0, 0);
        public static bulletConfSet PLASMA_BLUE3 = new bulletConfSet(20, 2, "bullets_plasma_blue3", 13, 0, 0, 0, 0, 0, 0);
        #endregion

        #region ColdSpray configuration
        /// <summary>
        /// Cost falls by 10 per tier, from 100 to 50, while cooldown stays 3.
        /// </summary>
        public static int ColdSpray_1_COOLDOWN = 3;
        public static int ColdSpray_1_COST = 100;
        public static int ColdSpray_2_COOLDOWN = 3;
        public static int ColdSpray_2_COST = 90;
        public static int ColdSpray_3_COOLDOWN = 3;
        public static int ColdSpray_3_COST = 80;
        public static int ColdSpray_4_COOLDOWN = 3;
        public static int ColdSpray_4_COST = 70;
        public static int ColdSpray_5_COOLDOWN = 3;
        public static int ColdSpray_5_COST = 60;
        public static int ColdSpray_6_COOLDOWN = 3;
        public static int ColdSpray_6_COST = 50;

        // weapon cfg for each upgrade
        public static splashConfSet COLD_SPRAY_1 = new splashConfSet(CollideType.NONE, Color.white, 60, 25, 0, 0, 0, 0, 0, 0, 5, 0);
        /// <summary>
        /// Like COLD_SPRAY_1: collide type NONE, duration 60, radius 25 with no growth. The only
        /// damage is SNARE_DMG, which grows by 5 per tier, from 5 at tier 1 to 30 at tier 6.
        /// </summary>
        public static splashConfSet COLD_SPRAY_2 = new splashConfSet(CollideType.NONE, Color.white, 60, 25, 0, 0, 0, 0, 0, 0, 10, 0);
        public static splashConfSet COLD_SPRAY_3 = new splashConfSet(CollideType.NONE, Color.white, 60, 25, 0, 0, 0, 0, 0, 0, 15, 0);
        public static splashConfSet COLD_SPRAY_4 = new splashConfSet(CollideType.NONE, Color.white, 60, 25, 0, 0, 0, 0, 0, 0, 20, 0);
        public static splashConfSet COLD_SPRAY_5 = new splashConfSet(CollideType.NONE, Color.white, 60, 25, 0, 0, 0, 0, 0, 0, 25, 0);
        public static splashConfSet COLD_SPRAY_6 = new splashConfSet(CollideType.NONE, Color.white, 60, 25, 0, 0, 0, 0, 0, 0, 30, 0);

        #endregion

        #region MissileLauncher configuration

        /// <summary>
        /// Cooldown is 4 at every tier; cost falls by 5 per tier, from 80 to 55.
        /// </summary>
        public static int MissileLauncher_1_COOLDOWN = 4;
        public static int MissileLauncher_1_COST = 80;
        public static int MissileLauncher_2_COOLDOWN = 4;
        public static int MissileLauncher_2_COST = 75;
        public static int MissileLauncher_3_COOLDOWN = 4;
        public static int MissileLauncher_3_COST = 70;
        public static int MissileLauncher_4_COOLDOWN = 4;
        public static int MissileLauncher_4_COST = 65;
        public static int MissileLauncher_5_COOLDOWN = 4;
        public static int MissileLauncher_5_COST = 60;
        public static int MissileLauncher_6_COOLDOWN = 4;
        public static int MissileLauncher_6_COST = 55;

        // weapon cfg for each upgrade
        public static bulletConfSet MISSILE1 = new bulletConfSet(25, 5, "bullets_missile_green1", 0, 0, 90, 0, 0, 0, 0, 0.03f);
        /// <summary>
        /// Every missile tier shares velocity 25, radius 5, one skin and radialSpeed 0.03f. Only
        /// ENERGY_DMG changes: 90, 110, 130, 150, 170, then 200, so the last step is 30 instead of
        /// 20.
        /// </summary>
        public static bulletConfSet MISSILE2 = new bulletConfSet(25, 5, "bullets_missile_green1", 0, 0, 110, 0, 0, 0, 0, 0.03f);
        public static bulletConfSet MISSILE3 = new bulletConfSet(25, 5, "bullets_missile_green1", 0, 0, 130, 0, 0, 0, 0, 0.03f);
        public static bulletConfSet MISSILE4 = new bulletConfSet(25, 5, "bullets_missile_green1", 0, 0, 150, 0, 0, 0, 0, 0.03f);
        public static bulletConfSet MISSILE5 = new bulletConfSet(25, 5, "bullets_missile_green1", 0, 0, 170, 0, 0, 0, 0, 0.03f);
        public static bulletConfSet MISSILE6 = new bulletConfSet(25, 5, "bullets_missile_green1", 0, 0, 200, 0, 0, 0, 0, 0.03f);
        #endregion

        #region AVATAR laser configuration
        //AVATAR
        //weapon1        
        public static rayConfSet AVATAR_RAY_1 = new rayConfSet(10, 0, 8, "bullets_laser_blue1", 0, 0, 8, 0, 0, 0, 0);
        /// <summary>
        /// Rays deal only ENERGY_DMG (8, 10, 9, 11, 12, 13 across tiers). Tier 3 has less damage
        /// per hit than tier 2 but a longer duration (18 against 12), and tiers 3 to 6 share the
        /// blue3 skin.
        /// </summary>
        public static rayConfSet AVATAR_RAY_2 = new rayConfSet(12, 0, 12, "bullets_laser_blue2", 0, 0, 10, 0, 0, 0, 0);
        public static rayConfSet AVATAR_RAY_3 = new rayConfSet(18, 0, 16, "bullets_laser_blue3", 0, 0, 9, 0, 0, 0, 0);
        public static rayConfSet AVATAR_RAY_4 = new rayConfSet(18, 0, 20, "bullets_laser_blue3", 0, 0, 11, 0, 0, 0, 0);
        public static rayConfSet AVATAR_RAY_5 = new rayConfSet(18, 0, 24, "bullets_laser_blue3", 0, 0, 12, 0, 0, 0, 0);
        public static rayConfSet AVATAR_RAY_6 = new rayConfSet(18, 0, 28, "bullets_laser_blue3", 0, 0, 13, 0, 0, 0, 0);
        #endregion

        #region AVATAR emp configuration
        //weapon2
        public static splashConfSet AVATAR_EMP_1 = new splashConfSet(CollideType.NONE, new Color(0, 0.5f, 1), 10, 10, 25, 0, 0, 0, 15, 0, 0, 0);
        /// <summary>
        /// EMP tiers differ in radius growth (25, 28, 31) and EMP_DMG (15, 17, 20); duration 10 and
        /// starting radius 10 are the same at every tier.
        /// </summary>
        public static splashConfSet AVATAR_EMP_2 = new splashConfSet(CollideType.NONE, new Color(0, 0.5f, 1), 10, 10, 28, 0, 0, 0, 17, 0, 0, 0);
        public static splashConfSet AVATAR_EMP_3 = new splashConfSet(CollideType.NONE, new Color(0, 0.5f, 1), 10, 10, 31, 0, 0, 0, 20, 0, 0, 0);
        #endregion

        #region AVATAR toxic configuration
        //weapon3
        public static CollideType TOXIN_COLLIDE = CollideType.AVATAR | CollideType.GHOST;
        /// <summary>
        /// One single Damage entry, unlike the conf sets, which always carry seven. TOXIN_COLLIDE
        /// above joins two CollideType values with a bitwise OR, so the area can hit both kinds.
        /// </summary>
        public static Damage[] TOXIN_DAMAGES = new Damage[] { new Damage(DamageType.TOXIN, 20) };
        /// <summary>
        /// With TOXIN_GROWTH at 0, the radius stays 45 for the whole duration of 150.
        /// </summary>
        public static int TOXIN_RADIUS = 45;
        public static int TOXIN_GROWTH = 0;
        public static int TOXIN_DURATION = 150;
        #endregion

        #region AVATAR emp cube configuration
        /// <summary>
        /// The only EMP splash here that also hits OPPONENT; orange tint, duration 40, radius 10
        /// growing by 10, EMP_DMG 10.
        /// </summary>
        public static splashConfSet SPLASH_EMP_CUBE = new splashConfSet(CollideType.AVATAR | CollideType.OPPONENT | CollideType.SHIELD, new Color(1, 0.5f, 0), 40, 10, 10, 0, 0, 0, 10, 0, 0, 0);
        #endregion

        #region AVATAR emp crystal configuration
        /// <summary>
        /// Hits avatar and shield only, with BASE_DMG 6 and EMP_DMG 2.
        /// </summary>
        public static splashConfSet SPLASH_EMP_CRYSTAL = new splashConfSet(CollideType.AVATAR | CollideType.SHIELD, new Color(1, 0, 0.4f), 40, 10, 9, 6, 0, 0, 2, 0, 0, 0);
        #endregion

        #region AVATAR emp probe configuration
        /// <summary>
        /// Same as the crystal splash, except duration 50 and BASE_DMG 8.
        /// </summary>
        public static splashConfSet SPLASH_EMP_PROBE = new splashConfSet(CollideType.AVATAR | CollideType.SHIELD, new Color(1, 0, 0.4f), 50, 10, 9, 8, 0, 0, 2, 0, 0, 0);
        #endregion

        #region boss weapons configuration


        /// <summary>
        /// Boss plasma gets slower and bigger with more damage per tier: velocity 7 to 6, radius 3
        /// to 8, BASE_DMG 50 to 100. PLASMA4 passes radialSpeed 0 explicitly only to reach the
        /// impact-effect argument by position.
        /// </summary>
        public static bulletConfSet PLASMA2 = new bulletConfSet(7, 3, "bullets_plasma_red2", 50, 0, 0, 0, 0, 0, 0);
        public static bulletConfSet PLASMA3 = new bulletConfSet(6, 5, "bullets_plasma_red3", 75, 0, 0, 0, 0, 0, 0);
        public static bulletConfSet PLASMA4 = new bulletConfSet(6, 8, "bullets_plasma_red5", 100, 0, 0, 0, 0, 0, 0, 0, "FX_WhiteSplash");
        /// <summary>
        /// The only boss plasma with TOXIN_DMG (20), which it deals on top of BASE_DMG 100.
        /// </summary>
        public static bulletConfSet PLASMA_TOXIC = new bulletConfSet(5, 5, "bullets_toxicSpit", 100, 20, 0, 0, 0, 0, 0, 0, "FX_splashblob");

        /// <summary>
        /// ENERGY_DMG 50 with width 25 and duration 150, far longer than any avatar ray's 10 to 18.
        /// </summary>
        public static rayConfSet RAY2 = new rayConfSet(150, 0, 25, "FX_bigRedLaser", 0, 0, 50, 0, 0, 0, 0);
        #endregion

        //EBALL1
        public static bulletConfSet EBALL1 = new bulletConfSet(10, 20, "bossEnergyBall", 200, 0, 0, 50, 0, 0, 0);

        /// <summary>
        /// Deals BASE_DMG 50 plus EMP_DMG 8, and reuses the PLASMA3 skin. Its radialSpeed of 0.005f
        /// is one sixth of the avatar missiles' 0.03f.
        /// </summary>
        public static bulletConfSet MISSILE_OPPONENT = new bulletConfSet(10, 2, "bullets_plasma_red3", 50, 0, 0, 8, 0, 0, 0, 0.005f);
    }
}
