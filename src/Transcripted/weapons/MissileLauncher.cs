/*
 * Fires one missile from the avatar and one more from each of its satellites, taking every missile
 * from the level's avatar missile pool. setWeaponLevel loads the cooldown, energy cost and missile
 * settings for levels 1 to 6. update() counts the cooldown down by one per call, and fire() only
 * shoots once the count is back at 0 and the avatar is aiming. Each shot restarts the cooldown and
 * subtracts the energy cost from the avatar.
 */
using ZentaLix.Display;
using UnityEngine;
using Transcripted.ships;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.fxs;

namespace Transcripted.weapons
{
    class MissileLauncher : Weapon
    {
        /// <summary>
        /// Missile settings that setWeaponLevel copies from WeaponConfig and that fire() passes to
        /// the avatar's own missile on each shot.
        /// </summary>
        private float _velocity;
        private int _collideRadius;
        private float _radialSpeed;
        private string _bulletSkin;

        /// <summary>
        /// Level 1 is applied here, so the cooldown, cost and missile fields are set before the
        /// first shot.
        /// </summary>
        public MissileLauncher()
        {
            animationId = "bullets_missile_core";
            setWeaponLevel(1);
            neonColor = new Color(0.4f, 0.5f, 0.0f, 1f);
        }

        /// <summary>
        /// Zeroing _coolCount lets the weapon fire on the next fire() call after a level change.
        /// The six levels differ only in cooldown and energy cost, and each takes its missile stats
        /// from MISSILE1. A level outside 1 to 6 still updates currentLevel and _coolCount but
        /// keeps the previous values.
        /// </summary>
        public override void setWeaponLevel(int p_level)
        {
            currentLevel = p_level;
            _coolCount = 0;
            switch (p_level)
            {
                case 1:
                    _coolDownDuration = WeaponConfig.MissileLauncher_1_COOLDOWN;
                    energyCost = WeaponConfig.MissileLauncher_1_COST;
                    _damages = WeaponConfig.MISSILE1.damages;
                    _bulletSkin = WeaponConfig.MISSILE1.bulletSkin;
                    _velocity = WeaponConfig.MISSILE1.velocity;
                    _radialSpeed = WeaponConfig.MISSILE1.radialSpeed;
                    _collideRadius = WeaponConfig.MISSILE1.collideRadius;
                    break;

                case 2:
                    _coolDownDuration = WeaponConfig.MissileLauncher_2_COOLDOWN;
                    energyCost = WeaponConfig.MissileLauncher_2_COST;
                    _damages = WeaponConfig.MISSILE1.damages;
                    _bulletSkin = WeaponConfig.MISSILE1.bulletSkin;
                    _velocity = WeaponConfig.MISSILE1.velocity;
                    _radialSpeed = WeaponConfig.MISSILE1.radialSpeed;
                    _collideRadius = WeaponConfig.MISSILE1.collideRadius;
                    break;

                case 3:
                    _coolDownDuration = WeaponConfig.MissileLauncher_3_COOLDOWN;
                    energyCost = WeaponConfig.MissileLauncher_3_COST;
                    _damages = WeaponConfig.MISSILE1.damages;
                    _bulletSkin = WeaponConfig.MISSILE1.bulletSkin;
                    _velocity = WeaponConfig.MISSILE1.velocity;
                    _radialSpeed = WeaponConfig.MISSILE1.radialSpeed;
                    _collideRadius = WeaponConfig.MISSILE1.collideRadius;
                    break;

                case 4:
                    _coolDownDuration = WeaponConfig.MissileLauncher_4_COOLDOWN;
                    energyCost = WeaponConfig.MissileLauncher_4_COST;
                    _damages = WeaponConfig.MISSILE1.damages;
                    _bulletSkin = WeaponConfig.MISSILE1.bulletSkin;
                    _velocity = WeaponConfig.MISSILE1.velocity;
                    _radialSpeed = WeaponConfig.MISSILE1.radialSpeed;
                    _collideRadius = WeaponConfig.MISSILE1.collideRadius;
                    break;

                case 5:
                    _coolDownDuration = WeaponConfig.MissileLauncher_5_COOLDOWN;
                    energyCost = WeaponConfig.MissileLauncher_5_COST;
                    _damages = WeaponConfig.MISSILE1.damages;
                    _bulletSkin = WeaponConfig.MISSILE1.bulletSkin;
                    _velocity = WeaponConfig.MISSILE1.velocity;
                    _radialSpeed = WeaponConfig.MISSILE1.radialSpeed;
                    _collideRadius = WeaponConfig.MISSILE1.collideRadius;
                    break;
                case 6:
                    _coolDownDuration = WeaponConfig.MissileLauncher_6_COOLDOWN;
                    energyCost = WeaponConfig.MissileLauncher_6_COST;
                    _damages = WeaponConfig.MISSILE1.damages;
                    _bulletSkin = WeaponConfig.MISSILE1.bulletSkin;
                    _velocity = WeaponConfig.MISSILE1.velocity;
                    _radialSpeed = WeaponConfig.MISSILE1.radialSpeed;
                    _collideRadius = WeaponConfig.MISSILE1.collideRadius;
                    break;
            }
        }

        public override void update()
        {
            // Lowers the cooldown by one step per call and stops at 0; fire() sets it back to
            // _coolDownDuration.
            if (_coolCount > 0)
                _coolCount--;
        }

        public override void fire(AvatarShip p_shootingAvatar)
        {
            // Energy is deducted and the cooldown restarted once per trigger, covering the
            // avatar's missile and every satellite missile.
            if (_coolCount == 0 && p_shootingAvatar.isAiming == true)
            {
                Main.ROOT.soundManager.playWeaponPlasma();

                Main.ROOT.avatar.currentEnergy -= energyCost;
                _coolCount = _coolDownDuration;
                Missile m = Main.ROOT.levelManager.avatarMissilePool.create();

                // A short yellow impact effect is attached to the avatar at offset 0, 0 and drawn
                // at the additive effects depth.
                FX_Sticky blueImpactFX = Main.ROOT.levelManager.fxStickyPool.create();
                blueImpactFX.init("FX_blueimpactQuick", p_shootingAvatar, 0, 0);
                blueImpactFX.color = new Color(0.75f, 0.75f, 0.0f, 1);
                blueImpactFX.z = Main.fxAdditiveDepth;

                // The avatar's missile starts at its position, follows its aim vector, and uses
                // the settings of the current level.
                m.init(p_shootingAvatar.bulletCollideWith, p_shootingAvatar.x, p_shootingAvatar.y, p_shootingAvatar.aim_dx, p_shootingAvatar.aim_dy, _bulletSkin, _velocity, _damages, _collideRadius, _radialSpeed);

                // Satellite missiles start at each satellite's ray holder and share the avatar's
                // aim. They read MISSILE1 directly instead of the fields, which at every level
                // from 1 to 6 hold the same values.
                foreach(Satellite sat in p_shootingAvatar.satellites)
                {
                    m = Main.ROOT.levelManager.avatarMissilePool.create();

                    m.init(p_shootingAvatar.bulletCollideWith, sat.satRayHolder.x, sat.satRayHolder.y, p_shootingAvatar.aim_dx, p_shootingAvatar.aim_dy, WeaponConfig.MISSILE1.bulletSkin, WeaponConfig.MISSILE1.velocity, WeaponConfig.MISSILE1.damages, WeaponConfig.MISSILE1.collideRadius, WeaponConfig.MISSILE1.radialSpeed);
                }
            }
        }
    }
}
