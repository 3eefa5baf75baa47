/*
 * Drives the avatar's area-damage pulse. setWeaponLevel picks a cooldown for levels 1 to 3, and
 * update counts that cooldown down by one per call and mirrors it on the GUI round gauge. fire
 * acts only once the count reaches zero. A shot plays a sound, shakes the screen, takes energy and
 * restarts the cooldown. Then, by level, it attaches a sticky effect to the avatar and spawns a
 * pooled splash set up from the matching config entry.
 */
using ZentaLix.DataS;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.ships;
using UnityEngine;

namespace Transcripted.weapons {
    internal class EMPWeapon : Weapon {

        public EMPWeapon() {
            setWeaponLevel(1);
        }

        public override void setWeaponLevel(int p_level) {
            currentLevel = p_level;
            // Clearing the count makes the weapon ready straight after any level change; levels
            // outside 1 to 3 keep the previous cooldown and cost.
            _coolCount = 0;
            switch (p_level) {
                default:
                    break;
                case 1:
                    _coolDownDuration = 210;
                    energyCost = 1;
                    break;
                case 2:
                    _coolDownDuration = 180;
                    energyCost = 1;
                    break;
                case 3:
                    _coolDownDuration = 150;
                    energyCost = 1;
                    break;

            }
        }

        public override void update() {
            // maxValue is written only when it differs, so a level change resizes the gauge on the
            // next update.
            if (gui.GUIManager.instance.empCooldownRoundGauge.maxValue != _coolDownDuration) {
                gui.GUIManager.instance.empCooldownRoundGauge.maxValue = _coolDownDuration;
            }
            if (_coolCount > 0) _coolCount--;
            // The gauge fills as the count drains: at level 1, right after a shot the count is 210
            // and the gauge shows 0, reaching 210 after 210 updates.
            gui.GUIManager.instance.empCooldownRoundGauge.currentValue = _coolDownDuration - _coolCount;
        }

        public override void fire(AvatarShip p_shootingAvatar) {
            // The story level flag is set on every call, even while the weapon is still cooling
            // down.
            levels.Story25 level25 = Main.ROOT.levelManager as levels.Story25;
            if (level25 != null) {
                level25.avatarFireEMP = true;
            }

            if (_coolCount == 0) {
                Main.ROOT.soundManager.playEMPStrike();
                Main.ROOT.startScreenShake(5, 1, 1, 30);
                p_shootingAvatar.currentEnergy -= energyCost;
                // With a level outside 1 to 3, the energy and cooldown are still spent but no
                // switch case spawns anything.
                _coolCount = _coolDownDuration;
                switch (currentLevel) {
                    default:
                        break;
                    case 1:
                        fire_level1(p_shootingAvatar);
                        break;
                    case 2:
                        fire_level2(p_shootingAvatar);
                        break;
                    case 3:
                        fire_level3(p_shootingAvatar);
                        break;
                }
            }
        }

        private void fire_level1(AvatarShip p_shootingAvatar) {
            Transcripted.fxs.FX_Sticky fx = Main.ROOT.levelManager.fxStickyPool.create();
            fx.init("FX_blueimpactQuick", p_shootingAvatar, 0f, 0f);

            // The splash starts at the avatar's position, uses the avatar's splash collision set
            // and gets the config's radius, duration and radius growth; the three level methods
            // differ only in which config entry they read.
            Pool<SplashEMP> tmpSplashPool = Main.ROOT.levelManager.SplashEMPPool;
            tmpSplashPool.create().init(
                WeaponConfig.AVATAR_EMP_1.tint,
                p_shootingAvatar.splashCollideWith,
                p_shootingAvatar.x,
                p_shootingAvatar.y,
                WeaponConfig.AVATAR_EMP_1.damages,
                WeaponConfig.AVATAR_EMP_1.collideRadius,
                WeaponConfig.AVATAR_EMP_1.duration,
                WeaponConfig.AVATAR_EMP_1.collideRadiusGrowth,
                "opponent");
        }

        private void fire_level2(AvatarShip p_shootingAvatar) {
            Transcripted.fxs.FX_Sticky fx = Main.ROOT.levelManager.fxStickyPool.create();
            fx.init("FX_blueimpactQuick", p_shootingAvatar, 0f, 0f);

            Pool<SplashEMP> tmpSplashPool = Main.ROOT.levelManager.SplashEMPPool;
            tmpSplashPool.create().init(
                WeaponConfig.AVATAR_EMP_2.tint,
                p_shootingAvatar.splashCollideWith,
                p_shootingAvatar.x,
                p_shootingAvatar.y,
                WeaponConfig.AVATAR_EMP_2.damages,
                WeaponConfig.AVATAR_EMP_2.collideRadius,
                WeaponConfig.AVATAR_EMP_2.duration,
                WeaponConfig.AVATAR_EMP_2.collideRadiusGrowth,
                "opponent");
        }

        private void fire_level3(AvatarShip p_shootingAvatar) {
            Transcripted.fxs.FX_Sticky fx = Main.ROOT.levelManager.fxStickyPool.create();
            fx.init("FX_blueimpactQuick", p_shootingAvatar, 0f, 0f);

            Pool<SplashEMP> tmpSplashPool = Main.ROOT.levelManager.SplashEMPPool;
            tmpSplashPool.create().init(
                WeaponConfig.AVATAR_EMP_3.tint,
                p_shootingAvatar.splashCollideWith,
                p_shootingAvatar.x,
                p_shootingAvatar.y,
                WeaponConfig.AVATAR_EMP_3.damages,
                WeaponConfig.AVATAR_EMP_3.collideRadius,
                WeaponConfig.AVATAR_EMP_3.duration,
                WeaponConfig.AVATAR_EMP_3.collideRadiusGrowth,
                "opponent");
        }
    }
}
