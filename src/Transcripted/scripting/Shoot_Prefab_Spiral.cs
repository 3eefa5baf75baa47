/*
 * Fires a rotating spiral of plasma bullets from a prefab entity in bursts. One frame counter
 * drives it. Within each cycle of on plus off frames, firing happens only in the first
 * durationPhaseOn frames and only on multiples of shootFrameInterval. Each volley spreads armsNum
 * bullets evenly around a circle offset by currentAngle, which grows every frame so the arms
 * sweep. Each volley also attaches a sticky impact effect to the shooter. init restores the
 * counter and the angle.
 */
using System;
using ZentaLix.DataS;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.fxs;
using Transcripted.ships;

namespace Transcripted.scripting
{
    public class Shoot_Prefab_Spiral : Action<PrefabEntity>
    {

        private bulletConfSet plasma;
        private int duration;
        private int durationPhaseOn;
        private int durationPhaseOff;
        private int durationCount;
        private int shootFrameInterval;
        private float startAngle;
        private float currentAngle;
        private float speedAngle;
        private int armsNum;
        private Action<PrefabEntity> actionOOR;

        public Shoot_Prefab_Spiral(bulletConfSet p_plasma, int p_duration, int p_durationPhaseOn, int p_durationPhaseOff, int p_shootFrameInterval = 20, int p_armsNum = 6, float p_startAngle = 0, float p_speedAngle = 0.01f)
            : base("SHOOT_PREFAB_SPIRAL")
        {

            plasma = p_plasma;
            durationCount = 0;
            duration = p_duration;
            durationPhaseOn = p_durationPhaseOn;
            durationPhaseOff = p_durationPhaseOff;
            shootFrameInterval = p_shootFrameInterval;
            armsNum = p_armsNum;
            speedAngle = p_speedAngle;
            startAngle = p_startAngle;
            currentAngle = startAngle;
        }

        public override void init()
        {
            base.init();
            durationCount = 0;
            currentAngle = startAngle;
        }

        public override void Do(PrefabEntity p_opponent)
        {
            base.Do(p_opponent);

            // shootFrameInterval and the on plus off sum must be nonzero, or the modulo throws.
            // Example with on 60, off 40 and interval 20: counts 0, 20 and 40 fire, 60 and 80 are
            // silent, and 100 fires again.
            if ((durationCount % (durationPhaseOff + durationPhaseOn) < durationPhaseOn) && ((durationCount % shootFrameInterval) == 0))
            {
                int iAngle;
                for (iAngle = 0; iAngle < armsNum; iAngle++)
                {
                    // Arm i points at currentAngle + i·2π/armsNum radians, so six arms sit 60°
                    // apart. The sine is negated, which flips the y component relative to the
                    // usual math orientation.
                    float armCos = (float)System.Math.Cos(currentAngle + iAngle * UnityEngine.Mathf.PI * 2 / armsNum);
                    float armSin = -(float)System.Math.Sin(currentAngle + iAngle * UnityEngine.Mathf.PI * 2 / armsNum);

                    Pool<Plasma> pool_arr2 = Main.ROOT.levelManager.opponentPlasmaPool;
                    Plasma plasmaBullet2 = pool_arr2.create();
                    // Each bullet starts at the shooter's current position and takes its skin,
                    // speed, damage, radius and impact effect from the bulletConfSet.
                    plasmaBullet2.init(p_opponent.bulletCollideWith, p_opponent.x, p_opponent.y, armCos, armSin, plasma.bulletSkin, plasma.velocity, plasma.damages, plasma.collideRadius, plasma.fxImpactId);

                }

                FX_Sticky fx = Main.ROOT.levelManager.fxStickyPool.create();
                fx.init("FX_redimpactQuick", p_opponent, 0, 0);
                fx.z = Main.fxAdditiveDepth;
            }

            // This runs after the firing check, so the call that sets done can still fire. With a
            // duration of 100, calls with counts 0 through 101 run.
            if (durationCount > duration)
            {
                done = true;
            }

            durationCount++;

            // The angle advances every frame, not once per volley. With 0.01 and an interval of
            // 20, consecutive volleys are turned 0.2 rad apart.
            currentAngle += speedAngle;
        }


    }
}
