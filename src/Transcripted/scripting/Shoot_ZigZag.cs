/*
 * Fires timed plasma volleys from an opponent in a zigzag fan. Each Do call advances a frame
 * counter, and every shootFrameInterval frames up to duration it emits sectionNums groups of
 * shotPerSection bullets plus an impact FX on the opponent. Alternate volleys fan to opposite
 * sides of each group's base angle, which makes the zigzag. init resets both counters so the
 * action can rerun.
 */
using System;
using System.Collections.Generic;

using Transcripted.bullets;
using Transcripted.config;
using Transcripted.fxs;
using Transcripted.ships;

using ZentaLix.DataS;

namespace Transcripted.scripting {
    public class Shoot_ZigZag : Action<OpponentShip> {

        bulletConfSet plasma;
        int duration;
        int durationCount;

        int shootFrameInterval;
        float shootCount;

        int sectionNums;
        int shotPerSection;
        List<BaseShip> _ignoredships;
        List<PrefabEntity> _ignoredPrefabs;

        public Shoot_ZigZag(bulletConfSet p_plasma, int p_duration, int p_shootFrameInterval = 40, int p_sectionNums = 6, int p_shotPerSection = 10, List<BaseEntity> p_ignoredEntities = null) : base("SHOOTZIGZAG") {

            plasma = p_plasma;
            durationCount = 0;
            duration = p_duration;

            shootFrameInterval = p_shootFrameInterval;
            sectionNums = p_sectionNums;
            shotPerSection = p_shotPerSection;
            shootCount = 0;

            if (p_ignoredEntities != null) {
                _ignoredships = new List<BaseShip>();
                _ignoredPrefabs = new List<PrefabEntity>();
                foreach (BaseEntity entity in p_ignoredEntities) {
                    if (entity is BaseShip)
                        _ignoredships.Add(entity as BaseShip);
                    else if (entity is PrefabEntity)
                        _ignoredPrefabs.Add(entity as PrefabEntity);
                }
            }
        }

        public override void init() {
            base.init();

            durationCount = 0;
            shootCount = 0;
        }

        public override void Do(OpponentShip p_opponent) {
            base.Do(p_opponent);

            // Counts frames 0 to duration inclusive and ends on the frame after.
            if (durationCount <= duration) {
                if (durationCount % shootFrameInterval == 0) {

                    for (int i = 0; i < sectionNums; i++) {
                        // Each section spans 2π / sectionNums; with 6 sections and 10 shots that
                        // is 60°, with 3° between shots.
                        float angle = (float)Math.PI * 2 / sectionNums;
                        float startAngle = angle * i;

                        for (int j = 0; j < shotPerSection; j++) {
                            float x, y;

                            // Even volleys fan forward from the section start (0°, 3° … 27°), odd
                            // volleys backward (−3° … −30°); y is negated for screen coordinates.
                            if (shootCount % 2 == 0) {
                                x = (float)Math.Cos(startAngle + angle * 0.5f / shotPerSection * j);
                                y = -(float)Math.Sin(startAngle + angle * 0.5f / shotPerSection * j);
                            } else {
                                x = (float)Math.Cos(startAngle - angle * 0.5f / shotPerSection * (j + 1));
                                y = -(float)Math.Sin(startAngle - angle * 0.5f / shotPerSection * (j + 1));
                            }

                            // Bullets come from the opponent plasma pool and start at the
                            // opponent's position; the ignore lists are assigned even when null.
                            Plasma bullet = Main.ROOT.levelManager.opponentPlasmaPool.create();
                            bullet.init(p_opponent.bulletCollideWith, p_opponent.x, p_opponent.y, x, y, plasma.bulletSkin, plasma.velocity, plasma.damages, plasma.collideRadius, plasma.fxImpactId);
                            bullet.ignoredShips = _ignoredships;
                            bullet.ignoredPrefabs = _ignoredPrefabs;
                        }
                    }

                    // One impact FX per volley, not per bullet.
                    FX_Sticky fx = Main.ROOT.levelManager.fxStickyPool.create();
                    fx.init("FX_redimpactQuick", p_opponent);
                    fx.z = Main.fxAdditiveDepth;

                    shootCount++;
                }
                
            } else {
                done = true;
            }

            durationCount++;
        }
    }
}
