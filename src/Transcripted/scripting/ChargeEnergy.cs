/*
 * Runs a boss charge-up as a timed countdown action: init resets the counter, starts a screen
 * shake and picks a charge sound from the duration, then each Do call decrements the counter.
 * While it runs, Do fades the boss light clip out and back in and spawns particles that fly inward
 * toward the opponent. The action marks itself done once the counter reaches zero.
 */
using Transcripted.fxs;

using Transcripted.ships;

using UnityEngine;

using ZentaLix.Display;
using ZentaLix.DataS;

namespace Transcripted.scripting {
    public class ChargeEnergy : Action<OpponentShip> {

        float chargeRadius = 150;

        int _duration;
        int _waitCount;
        int _totalFXFrames;

        public ChargeEnergy(int p_duration = 0) : base("CHARGE_ENERGY") {

            // Frame count of the charge particle clip, used to turn each particle's starting frame
            // into a speed.
            _totalFXFrames = 21;

            _duration = p_duration;
            _waitCount = _duration;
        }

        public override void init() {
            base.init();

            // Resetting the countdown here lets the same instance be run again from the start.
            _waitCount = _duration;

            Main.ROOT.startScreenShake(5, _waitCount, 1, 30);

            // 150 and 180 have their own sounds; 120 and any other duration share the 120 sound.
            switch(_duration)
            {
                case 120:
                default:
                    Main.ROOT.soundManager.playBoss1Charge120();
                    break;
                case 150:
                    Main.ROOT.soundManager.playBoss1Charge150();
                    break;
                case 180:
                    Main.ROOT.soundManager.playBoss1Charge180();
                    break;
            }
        }

        /// <summary>
        /// Work happens only if the opponent has one of the always-active, always-hostile or
        /// always-collidable flags, or the avatar has no DNA; otherwise the counter does not move
        /// and done is never set.
        /// </summary>
        public override void Do(OpponentShip p_opponent) {
            // Avatar will be a drone : the explosion will
            // happen without any DNAs.
            if (p_opponent.alwaysActive || p_opponent.alwaysHostile || p_opponent.alwaysCollidable || !Main.ROOT.avatar.hasDNA) {

                BossOneEyeBlob blob = p_opponent as BossOneEyeBlob;

                base.Do(p_opponent);
                _waitCount--;

                // Fades the light out over the first 10 frames, e.g. duration 120 and counter 115
                // gives Lerp(1, 0, 0.5) = 0.5.
                if (_waitCount > _duration - 10 && blob.lightClip.alpha > 0) {
                    blob.lightClip.alpha = Mathf.Lerp(1, 0, (_duration - _waitCount) * 1.0f / 10);

                } if (_waitCount < 20) {
                    // Fades the light back in over the last 20 frames, e.g. counter 10 gives
                    // Lerp(0, 1, 0.5) = 0.5.
                    blob.lightClip.alpha = Mathf.Lerp(0, 1, (20 - _waitCount) * 1.0f / 20);
                }

                // Charge. FX
                bool doFX = false;
                int nbFX = 2;

                // No particles at 90 and above, every 10th frame from 89 to 60, every even frame
                // from 59 to 30, every frame from 29 to 15, none below 15; each burst spawns 2.
                if (_waitCount >= 90) {
                    doFX = false;

                } else if (_waitCount >= 60 && _waitCount % 10 == 0) {
                        doFX = true;

                    } else if (_waitCount >= 30 && _waitCount < 60 && _waitCount % 2 == 0) {
                            doFX = true;
                            nbFX = 2;
                        
                        } else if (_waitCount >= 15 && _waitCount < 30) {
                                doFX = true;
                                nbFX = 2;
                        }

                if (doFX) {
                    for (int i = 0; i < nbFX; i++) {
                        FX fx = Main.ROOT.levelManager.fxPool.create();
                        // Spawn distance is between half and all of chargeRadius, so 75 to 150.
                        float radius = (Random.value * 0.5f + 0.5f) * chargeRadius;
                        float x = Mathf.Cos(Random.value * 360) * radius;
                        float y = Mathf.Sin(Random.value * 360) * radius;
                        // Start frame is 1 to 10; the last init value is radius over the frames
                        // left in the 21-frame clip, e.g. radius 120 and frame 5 give 120 / 16 =
                        // 7.5.
                        int goToFrame = (int)(Random.value * 0.9999f * 10 + 1);
                        float vx = -x;
                        float vy = -y;

                        p_opponent.clip.addChild(fx);
                        fx.init("FX_ChargeParticle", x, y, vx, vy, radius / (_totalFXFrames - goToFrame));
                        fx.z = Main.fxAdditiveDepth;
                        fx.gotoAndPlay(goToFrame);

                        // Converts the velocity's angle from radians to degrees, negated, so the
                        // sprite faces its direction of travel.
                        fx.rotation = - (Mathf.Atan2(vy, vx) / Mathf.PI) * 180;
                    }
                }

                // Ends the action once the countdown is spent.
                if (_waitCount <= 0)
                    done = true;
            }
        }
    }
}
