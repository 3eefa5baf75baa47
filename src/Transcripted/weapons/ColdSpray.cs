/*
 * Cold spray weapon for the avatar. Each fire call plays a sound. When the cooldown is over and
 * the avatar is aiming, it charges energy, restarts the cooldown and emits the current level's
 * splashes. setWeaponLevel maps levels 1 to 6 to a cooldown and cost from WeaponConfig and clears
 * the cooldown. update counts the cooldown down by one per call. The six level methods differ only
 * in the splashConfSet they hand to the shared private fire. That method sometimes adds a sparkle
 * effect and always creates two splashes at the avatar along its aim.
 */
using System;

using ZentaLix.DataS;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.fxs;
using Transcripted.levels;
using Transcripted.ships;

namespace Transcripted.weapons
{
    class ColdSpray : Weapon
    {
        public ColdSpray()
        {
            animationId = "bullets_spray_core";
            // The weapon starts at level 4.
            setWeaponLevel(4);
            neonColor = new UnityEngine.Color(0, 0.5f, 0.75f, 1f);
        }

        public override void setWeaponLevel(int p_level)
        {
            currentLevel = p_level;
            _coolCount = 0;

            // For a level outside 1 to 6, currentLevel is still set, but the cooldown and cost
            // keep their previous values.
            switch (p_level)
            {
                case 1: _coolDownDuration = WeaponConfig.ColdSpray_1_COOLDOWN; energyCost = WeaponConfig.ColdSpray_1_COST; break;
                case 2: _coolDownDuration = WeaponConfig.ColdSpray_2_COOLDOWN; energyCost = WeaponConfig.ColdSpray_2_COST; break;
                case 3: _coolDownDuration = WeaponConfig.ColdSpray_3_COOLDOWN; energyCost = WeaponConfig.ColdSpray_3_COST; break;
                case 4: _coolDownDuration = WeaponConfig.ColdSpray_4_COOLDOWN; energyCost = WeaponConfig.ColdSpray_4_COST; break;
                case 5: _coolDownDuration = WeaponConfig.ColdSpray_5_COOLDOWN; energyCost = WeaponConfig.ColdSpray_5_COST; break;
                case 6: _coolDownDuration = WeaponConfig.ColdSpray_6_COOLDOWN; energyCost = WeaponConfig.ColdSpray_6_COST; break;
            }
        }

        public override void update()
        {
            // The cooldown never goes below 0, and fire requires exactly 0.
            if (_coolCount > 0)
                _coolCount--;
        }

        public override void fire(AvatarShip p_shootingAvatar)
        {
            // Plays on every call, even during cooldown or when not aiming.
            Main.ROOT.soundManager.playSpray();
            if (_coolCount == 0 && p_shootingAvatar.isAiming)
            {
                // Energy is taken before the level switch. For a level outside 1 to 6 it is still
                // deducted and the cooldown starts, but nothing is emitted.
                p_shootingAvatar.currentEnergy -= energyCost;

                // After this, fire stays blocked until update has run _coolDownDuration times.
                _coolCount = _coolDownDuration;

                switch (currentLevel)
                {
                    case 1: fire_level1(p_shootingAvatar); break;
                    case 2: fire_level2(p_shootingAvatar); break;
                    case 3: fire_level3(p_shootingAvatar); break;
                    case 4: fire_level4(p_shootingAvatar); break;
                    case 5: fire_level5(p_shootingAvatar); break;
                    case 6: fire_level6(p_shootingAvatar); break;
                }
            }
        }

        private void fire(AvatarShip p_shootingAvatar, splashConfSet p_confSet)
        {
            Pool<SplashColdSpray> pool_arr = Main.ROOT.levelManager.avatarColdSprayPool;
            SplashColdSpray push;

            // A sparkle appears on about one shot in four.
            if (UnityEngine.Random.value < 0.25f)
            {
                // 0.0174532925 is π/180. Atan2(dx, dy) gives the aim angle from the +y axis in
                // degrees, with up to 7.5° of jitter either way.
                float angle = (UnityEngine.Random.value * 15f) - 7.5f + UnityEngine.Mathf.Atan2(p_shootingAvatar.aim_dx, p_shootingAvatar.aim_dy) / 0.0174532925f;
                // Subtracting 90 and multiplying by −π/180 turns that into the usual radian angle
                // from +x. For example, aim (1, 0) gives 90°, then 0°, then 0 rad, so the sparkle
                // moves along +x.
                angle -= 90; angle *= -0.0174532925f;

                // Sparkle speed lies between 7.5 and 17.5.
                float velocity = 20 * (0.75f + UnityEngine.Random.value) * 0.50f;
                float vx = UnityEngine.Mathf.Cos(angle) * velocity;
                float vy = UnityEngine.Mathf.Sin(angle) * velocity;

                FX fx = Main.ROOT.levelManager.fxPool.create();
                fx.init("FX_coldSparkle", p_shootingAvatar.x, p_shootingAvatar.y, vx, vy, velocity, 0.96f);
                fx.z = Main.fxAdditiveDepth - 0.01f;
                // UnityEngine.Random.Range with ints excludes the maximum, so the sparkle
                // animation starts at a frame from 10 to 19.
                fx.gotoAndPlay(UnityEngine.Random.Range(10, 20));
            }

            int i = 0;
            // Two splashes with identical parameters are created on every shot, both at the
            // avatar's position and aim.
            for (; i < 2; i++)
            {
                push = pool_arr.create();
                // Damage, radius, duration and radius growth come from the level's splashConfSet;
                // the colour is always white.
                push.init(UnityEngine.Color.white, p_shootingAvatar.splashCollideWith, p_shootingAvatar.x, p_shootingAvatar.y, p_shootingAvatar.aim_dx, p_shootingAvatar.aim_dy, p_confSet.damages, p_confSet.collideRadius, p_confSet.duration, p_confSet.collideRadiusGrowth, "avatar", false);
            }
        }

        //Cold Spray 1
        private void fire_level1(AvatarShip p_shootingAvatar)
        {
            fire(p_shootingAvatar, WeaponConfig.COLD_SPRAY_1);
        }

        //Cold Spray 2
        private void fire_level2(AvatarShip p_shootingAvatar)
        {
            fire(p_shootingAvatar, WeaponConfig.COLD_SPRAY_2);
        }

        //Cold Spray 3
        private void fire_level3(AvatarShip p_shootingAvatar)
        {
            fire(p_shootingAvatar, WeaponConfig.COLD_SPRAY_3);
        }

        //Cold Spray 4
        private void fire_level4(AvatarShip p_shootingAvatar)
        {
            fire(p_shootingAvatar, WeaponConfig.COLD_SPRAY_4);
        }

        //Cold Spray 5
        private void fire_level5(AvatarShip p_shootingAvatar)
        {
            fire(p_shootingAvatar, WeaponConfig.COLD_SPRAY_5);
        }

        //Cold Spray 6
        private void fire_level6(AvatarShip p_shootingAvatar)
        {
            fire(p_shootingAvatar, WeaponConfig.COLD_SPRAY_6);
        }
    }
}
