/*
 * Implements the avatar's default plasma gun, with six levels that differ in cooldown, energy cost
 * and shot pattern. setWeaponLevel loads cooldown and cost from WeaponConfig and clears the
 * current cooldown. update counts the cooldown down by one per call. fire shoots only when the
 * cooldown is zero and the avatar is aiming; it then takes energy, restarts the cooldown, runs the
 * current level's pattern and makes each satellite shoot along the aim. The patterns range from
 * one bolt to a five-bolt fan, all drawn from the avatar plasma pool with a blue flash attached to
 * the ship.
 */
using UnityEngine;
using Transcripted.fxs;
using Transcripted.ships;
using Transcripted.bullets;
using Transcripted.config;

namespace Transcripted.weapons
{
    class BaseWeapon : Weapon
    {
        public BaseWeapon()
        {
            animationId = "bullets_plasma_core";
            // The weapon starts at level 4, the three-bolt fan.
            setWeaponLevel(4);
            neonColor = new Color(0f, 0.5f, 0.75f, 1f);
        }

        public override void setWeaponLevel(int p_level)
        {
            // For a level outside 1 to 6, currentLevel is still stored but cooldown and cost keep
            // their previous values. A later fire then takes energy and lets the satellites shoot,
            // but spawns no bolt of its own.
            currentLevel = p_level;
            // Clearing the cooldown lets the next fire call shoot at once after a level change.
            _coolCount = 0;
            switch (p_level)
            {
                case 1:
                    _coolDownDuration = WeaponConfig.BaseWeapon_1_COOLDOWN;
                    energyCost = WeaponConfig.BaseWeapon_1_COST;
                    break;
                case 2:
                    _coolDownDuration = WeaponConfig.BaseWeapon_2_COOLDOWN;
                    energyCost = WeaponConfig.BaseWeapon_2_COST;
                    break;
                case 3:
                    _coolDownDuration = WeaponConfig.BaseWeapon_3_COOLDOWN;
                    energyCost = WeaponConfig.BaseWeapon_3_COST;
                    break;
                case 4:
                    _coolDownDuration = WeaponConfig.BaseWeapon_4_COOLDOWN;
                    energyCost = WeaponConfig.BaseWeapon_4_COST;
                    break;
                case 5:
                    _coolDownDuration = WeaponConfig.BaseWeapon_5_COOLDOWN;
                    energyCost = WeaponConfig.BaseWeapon_5_COST;
                    break;
                case 6:
                    _coolDownDuration = WeaponConfig.BaseWeapon_6_COOLDOWN;
                    energyCost = WeaponConfig.BaseWeapon_6_COST;
                    break;
            }
        }

        public override void update()
        {
            // The count stops at zero, which is the value fire checks for.
            if (_coolCount > 0)
                _coolCount--;
        }

        public override void fire(AvatarShip p_shootingAvatar)
        {
            // A shot needs both a finished cooldown and an aiming avatar. Otherwise nothing
            // happens: no sound, no energy cost and no satellite shots.
            if (_coolCount == 0)
                if (p_shootingAvatar.isAiming)
                {
                    Main.ROOT.soundManager.playWeaponPlasma();
                    p_shootingAvatar.currentEnergy -= energyCost;
                    // After this, _coolDownDuration calls to update must run before fire can shoot
                    // again.
                    _coolCount = _coolDownDuration;
                    switch (currentLevel)
                    {
                        case 1:
                            fire_level1(p_shootingAvatar);
                            break;
                        case 2:
                            fire_level2(p_shootingAvatar);
                            break;
                        case 3:
                            fire_level3(p_shootingAvatar);
                            break;
                        case 4:
                            fire_level4(p_shootingAvatar);
                            break;
                        case 5:
                            fire_level5(p_shootingAvatar);
                            break;
                        case 6:
                            fire_level6(p_shootingAvatar);
                            break;
                    }

                    // Satellites fire on every successful shot, whatever the weapon level.
                    foreach (Satellite satel in p_shootingAvatar.satellites)
                        satel.shoot(p_shootingAvatar.aim_dx, p_shootingAvatar.aim_dy);
                }
        }

        private void fire_level1(AvatarShip p_shootingAvatar)
        {
            FX_Sticky fx = Main.ROOT.levelManager.fxStickyPool.create();
            fx.init("FX_blueimpactQuick", p_shootingAvatar, 0f, 0f);

            var plasmaPool = Main.ROOT.levelManager.avatarPlasmaPool;
            Plasma p = plasmaPool.create();
            // Level 1 fires a single PLASMA_BLUE1 bolt straight along the aim direction.
            p.init(p_shootingAvatar.bulletCollideWith,
                   p_shootingAvatar.x, p_shootingAvatar.y,
                   p_shootingAvatar.aim_dx, p_shootingAvatar.aim_dy,
                   WeaponConfig.PLASMA_BLUE1.bulletSkin,
                   WeaponConfig.PLASMA_BLUE1.velocity,
                   WeaponConfig.PLASMA_BLUE1.damages,
                   WeaponConfig.PLASMA_BLUE1.collideRadius,
                   "FX_blueimpactQuick");
        }

        private void fire_level2(AvatarShip p_shootingAvatar)
        {
            FX_Sticky fx = Main.ROOT.levelManager.fxStickyPool.create();
            fx.init("FX_blueimpactQuick", p_shootingAvatar, 0f, 0f);
            fx.z = Main.fxAdditiveDepth;
            

            var plasmaPool = Main.ROOT.levelManager.avatarPlasmaPool;
            Plasma p = plasmaPool.create();
            // Level 2 fires the same single bolt but with PLASMA_BLUE2 settings.
            p.init(p_shootingAvatar.bulletCollideWith,
                   p_shootingAvatar.x, p_shootingAvatar.y,
                   p_shootingAvatar.aim_dx, p_shootingAvatar.aim_dy,
                   WeaponConfig.PLASMA_BLUE2.bulletSkin,
                   WeaponConfig.PLASMA_BLUE2.velocity,
                   WeaponConfig.PLASMA_BLUE2.damages,
                   WeaponConfig.PLASMA_BLUE2.collideRadius,
                   "FX_blueimpactQuick");
        }

        private void fire_level3(AvatarShip p_shootingAvatar)
        {
            FX_Sticky fx = Main.ROOT.levelManager.fxStickyPool.create();
            fx.init("FX_blueimpactQuick", p_shootingAvatar, 0f, 0f);
            fx.z = Main.fxAdditiveDepth;

            // Adding 1.5708 (about PI/2) gives the perpendicular to the aim, so the two bolts
            // travel in parallel 10 units apart. For example, aim angle 0 puts them at y + 5 and y
            // - 5.
            float gap_angle = p_shootingAvatar.aim_angle + 1.5708f;
            float gap_x = 5f * Mathf.Cos(gap_angle);
            float gap_y = 5f * Mathf.Sin(gap_angle);

            var plasmaPool = Main.ROOT.levelManager.avatarPlasmaPool;
            Plasma p = plasmaPool.create();
            // These bolts take the PLASMA_BLUE2 skin, speed and radius but the PLASMA_BLUE1
            // damage.
            p.init(p_shootingAvatar.bulletCollideWith, 
                p_shootingAvatar.x + gap_x, p_shootingAvatar.y + gap_y,
                p_shootingAvatar.aim_dx, p_shootingAvatar.aim_dy,
                WeaponConfig.PLASMA_BLUE2.bulletSkin,
                WeaponConfig.PLASMA_BLUE2.velocity,
                WeaponConfig.PLASMA_BLUE1.damages,
                WeaponConfig.PLASMA_BLUE2.collideRadius,
                "FX_blueimpactQuick");

            p = plasmaPool.create();
            p.init(p_shootingAvatar.bulletCollideWith,
                p_shootingAvatar.x - gap_x, p_shootingAvatar.y - gap_y,
                p_shootingAvatar.aim_dx, p_shootingAvatar.aim_dy,
                WeaponConfig.PLASMA_BLUE2.bulletSkin,
                WeaponConfig.PLASMA_BLUE2.velocity,
                WeaponConfig.PLASMA_BLUE1.damages,
                WeaponConfig.PLASMA_BLUE2.collideRadius,
                "FX_blueimpactQuick");
        }

        private void fire_level4(AvatarShip p_shootingAvatar)
        {
            FX_Sticky fx = Main.ROOT.levelManager.fxStickyPool.create();
            fx.init("FX_blueimpactQuick", p_shootingAvatar, 0f, 0f);
            fx.z = Main.fxAdditiveDepth;

            // The side bolts are 0.2 rad (about 11.5 degrees) either side of the aim and use
            // PLASMA_BLUE1, while the centre bolt uses PLASMA_BLUE2. Directions come from
            // aim_angle through cos and sin rather than from aim_dx and aim_dy.
            float gap_angle = p_shootingAvatar.aim_angle - 0.2f;
            float center_angle = p_shootingAvatar.aim_angle;
            float gap_angle2 = p_shootingAvatar.aim_angle + 0.2f;

            var plasmaPool = Main.ROOT.levelManager.avatarPlasmaPool;
            Plasma p = plasmaPool.create();
            p.init(p_shootingAvatar.bulletCollideWith,
                p_shootingAvatar.x, p_shootingAvatar.y,
                Mathf.Cos(gap_angle), Mathf.Sin(gap_angle),
                WeaponConfig.PLASMA_BLUE1.bulletSkin,
                WeaponConfig.PLASMA_BLUE1.velocity,
                WeaponConfig.PLASMA_BLUE1.damages,
                WeaponConfig.PLASMA_BLUE1.collideRadius,
                "FX_blueimpactQuick");

            p = plasmaPool.create();
            p.init(p_shootingAvatar.bulletCollideWith,
                p_shootingAvatar.x, p_shootingAvatar.y,
                Mathf.Cos(center_angle), Mathf.Sin(center_angle),
                WeaponConfig.PLASMA_BLUE2.bulletSkin,
                WeaponConfig.PLASMA_BLUE2.velocity,
                WeaponConfig.PLASMA_BLUE2.damages,
                WeaponConfig.PLASMA_BLUE2.collideRadius,
                "FX_blueimpactQuick");

            p = plasmaPool.create();
            p.init(p_shootingAvatar.bulletCollideWith,
                p_shootingAvatar.x, p_shootingAvatar.y,
                Mathf.Cos(gap_angle2), Mathf.Sin(gap_angle2),
                WeaponConfig.PLASMA_BLUE1.bulletSkin,
                WeaponConfig.PLASMA_BLUE1.velocity,
                WeaponConfig.PLASMA_BLUE1.damages,
                WeaponConfig.PLASMA_BLUE1.collideRadius,
                "FX_blueimpactQuick");
        }

        private void fire_level5(AvatarShip p_shootingAvatar)
        {
            FX_Sticky fx = Main.ROOT.levelManager.fxStickyPool.create();
            fx.init("FX_blueimpactQuick", p_shootingAvatar, 0f, 0f);
            fx.z = Main.fxAdditiveDepth;

            // Uses the same three-bolt fan as level 4, except that the centre bolt uses
            // PLASMA_BLUE3.
            float gap_angle = p_shootingAvatar.aim_angle - 0.2f;
            float center_angle = p_shootingAvatar.aim_angle;
            float gap_angle2 = p_shootingAvatar.aim_angle + 0.2f;

            var plasmaPool = Main.ROOT.levelManager.avatarPlasmaPool;
            Plasma p = plasmaPool.create();
            p.init(p_shootingAvatar.bulletCollideWith,
                p_shootingAvatar.x, p_shootingAvatar.y,
                Mathf.Cos(gap_angle), Mathf.Sin(gap_angle),
                WeaponConfig.PLASMA_BLUE1.bulletSkin,
                WeaponConfig.PLASMA_BLUE1.velocity,
                WeaponConfig.PLASMA_BLUE1.damages,
                WeaponConfig.PLASMA_BLUE1.collideRadius,
                "FX_blueimpactQuick");

            p = plasmaPool.create();
            p.init(p_shootingAvatar.bulletCollideWith,
                p_shootingAvatar.x, p_shootingAvatar.y,
                Mathf.Cos(center_angle), Mathf.Sin(center_angle),
                WeaponConfig.PLASMA_BLUE3.bulletSkin,
                WeaponConfig.PLASMA_BLUE3.velocity,
                WeaponConfig.PLASMA_BLUE3.damages,
                WeaponConfig.PLASMA_BLUE3.collideRadius,
                "FX_blueimpactQuick");

            p = plasmaPool.create();
            p.init(p_shootingAvatar.bulletCollideWith,
                p_shootingAvatar.x, p_shootingAvatar.y,
                Mathf.Cos(gap_angle2), Mathf.Sin(gap_angle2),
                WeaponConfig.PLASMA_BLUE1.bulletSkin,
                WeaponConfig.PLASMA_BLUE1.velocity,
                WeaponConfig.PLASMA_BLUE1.damages,
                WeaponConfig.PLASMA_BLUE1.collideRadius,
                "FX_blueimpactQuick");
        }

        private void fire_level6(AvatarShip p_shootingAvatar)
        {
            FX_Sticky fx = Main.ROOT.levelManager.fxStickyPool.create();
            fx.init("FX_blueimpactQuick", p_shootingAvatar, 0f, 0f);
            fx.z = Main.fxAdditiveDepth;

            // Five bolts are spread from -0.45 to 0.45 rad around the aim, a total of 0.9 rad
            // (about 52 degrees). Only the centre bolt uses PLASMA_BLUE3; the other four use
            // PLASMA_BLUE1.
            float r1 = -0.45f;
            float r2 = -0.25f;
            float r3 = 0;
            float r4 = 0.25f;
            float r5 = 0.45f;

            var plasmaPool = Main.ROOT.levelManager.avatarPlasmaPool;
            Plasma p = plasmaPool.create();
            p.init(p_shootingAvatar.bulletCollideWith,
                p_shootingAvatar.x, p_shootingAvatar.y,
                Mathf.Cos(p_shootingAvatar.aim_angle + r1), Mathf.Sin(p_shootingAvatar.aim_angle + r1),
                WeaponConfig.PLASMA_BLUE1.bulletSkin,
                WeaponConfig.PLASMA_BLUE1.velocity,
                WeaponConfig.PLASMA_BLUE1.damages,
                WeaponConfig.PLASMA_BLUE1.collideRadius,
                "FX_blueimpactQuick");

            p = plasmaPool.create();
            p.init(p_shootingAvatar.bulletCollideWith,
                p_shootingAvatar.x, p_shootingAvatar.y,
                Mathf.Cos(p_shootingAvatar.aim_angle + r2), Mathf.Sin(p_shootingAvatar.aim_angle + r2),
                WeaponConfig.PLASMA_BLUE1.bulletSkin,
                WeaponConfig.PLASMA_BLUE1.velocity,
                WeaponConfig.PLASMA_BLUE1.damages,
                WeaponConfig.PLASMA_BLUE1.collideRadius,
                "FX_blueimpactQuick");

            p = plasmaPool.create();
            p.init(p_shootingAvatar.bulletCollideWith,
                p_shootingAvatar.x, p_shootingAvatar.y,
                Mathf.Cos(p_shootingAvatar.aim_angle + r3), Mathf.Sin(p_shootingAvatar.aim_angle + r3),
                WeaponConfig.PLASMA_BLUE3.bulletSkin,
                WeaponConfig.PLASMA_BLUE3.velocity,
                WeaponConfig.PLASMA_BLUE3.damages,
                WeaponConfig.PLASMA_BLUE3.collideRadius,
                "FX_blueimpactQuick");

            p = plasmaPool.create();
            p.init(p_shootingAvatar.bulletCollideWith,
                p_shootingAvatar.x, p_shootingAvatar.y,
                Mathf.Cos(p_shootingAvatar.aim_angle + r4), Mathf.Sin(p_shootingAvatar.aim_angle + r4),
                WeaponConfig.PLASMA_BLUE1.bulletSkin,
                WeaponConfig.PLASMA_BLUE1.velocity,
                WeaponConfig.PLASMA_BLUE1.damages,
                WeaponConfig.PLASMA_BLUE1.collideRadius,
                "FX_blueimpactQuick");

            p = plasmaPool.create();
            p.init(p_shootingAvatar.bulletCollideWith,
                p_shootingAvatar.x, p_shootingAvatar.y,
                Mathf.Cos(p_shootingAvatar.aim_angle + r5), Mathf.Sin(p_shootingAvatar.aim_angle + r5),
                WeaponConfig.PLASMA_BLUE1.bulletSkin,
                WeaponConfig.PLASMA_BLUE1.velocity,
                WeaponConfig.PLASMA_BLUE1.damages,
                WeaponConfig.PLASMA_BLUE1.collideRadius,
                "FX_blueimpactQuick");
        }
    }
}
