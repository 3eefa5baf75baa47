/*
 * An opponent action that fires rings of evenly spaced plasma bolts from the opponent's position,
 * turning the ring a little every frame so successive rings trace a spiral. Do is called once per
 * frame: it fires only inside the "on" part of a repeating on/off cycle and only on frames that
 * are multiples of the shoot interval, then marks itself done once its frame counter passes the
 * total duration. Ignored ships and prefabs given to the constructor are shared, as the same two
 * lists, by every bolt fired. init resets the counter and angle so the action can run again.
 */
using System;
using System.Collections.Generic;
using ZentaLix.DataS;
using Transcripted.ships;
using Transcripted.bullets;
using Transcripted.config;


namespace Transcripted.scripting
{
    public class Shoot_Spiral:Action<OpponentShip>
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
        
        private List<BaseShip> _ignoredships;
        private List<PrefabEntity> _ignoredPrefabs;

        private int armsNum;

        public Shoot_Spiral(bulletConfSet p_plasma, int p_duration, int p_durationPhaseOn, int p_durationPhaseOff, int p_shootFrameInterval = 20, int p_armsNum = 6, float p_startAngle = 0, float p_speedAngle = 0.01f, List<BaseEntity> p_ignoredEntities = null):base("SHOOT_SPIRAL")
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

            // With no ignore list both lists stay null, and every bolt is given null for both.
            if (p_ignoredEntities != null) {
                _ignoredships = new List<BaseShip>();
                _ignoredPrefabs = new List<PrefabEntity>();
                foreach (BaseEntity b in p_ignoredEntities)
                {
                    if (b is BaseShip) {
                        _ignoredships.Add((b as BaseShip));
                    }else if (b is PrefabEntity) {
                        _ignoredPrefabs.Add((b as PrefabEntity));
                    }
                }
            }

        }


        public override void init()
        {
            base.init();
            durationCount = 0;
            currentAngle = startAngle;
        }



        public override void Do(OpponentShip p_opponent)
        {
            base.Do(p_opponent);
            // The cycle test and the interval test both use the running frame count, not the
            // position in the cycle. With on=60, off=60, interval=20: counts 0, 20, 40 fire,
            // 60..119 are silent, then 120, 140, 160 fire again.
            if (durationCount % (durationPhaseOff + durationPhaseOn) < durationPhaseOn && durationCount % shootFrameInterval == 0)
            {
                for (int i = 0; i < armsNum; i++)
                {
                    // Arms are spread 2π/armsNum apart, so 6 arms sit 60 degrees apart, all
                    // shifted by currentAngle; the sine is negated so angles turn in the opposite
                    // y sense.
                    float _vx = (float)Math.Cos(currentAngle + i * (float)Math.PI * 2 / armsNum);
                    float _vy = -(float)Math.Sin(currentAngle + i * (float)Math.PI * 2 / armsNum);
                    Pool<Plasma> _p = Main.ROOT.levelManager.opponentPlasmaPool;
                    Plasma _pb = _p.create();
                    _pb.init(
                        p_opponent.bulletCollideWith, 
                        p_opponent.x, 
                        p_opponent.y, 
                        _vx,
                        _vy,
                        plasma.bulletSkin,
                        plasma.velocity,
                        plasma.damages,
                        plasma.collideRadius,
                        plasma.fxImpactId
                    );
                    _pb.ignoredShips = _ignoredships;
                    _pb.ignoredPrefabs = _ignoredPrefabs;
                }
                // One red impact flash stuck to the opponent marks each ring fired.
                Transcripted.fxs.FX_Sticky _blink = Main.ROOT.levelManager.fxStickyPool.create();
                _blink.init("FX_redimpactQuick", p_opponent, 0, 0);
                _blink.z = Main.fxAdditiveDepth;
            }
            // Done is set only when the count exceeds duration and after the firing check, so
            // duration 350 gives 352 calls (counts 0..351) and the final call can still fire.
            if (durationCount > duration) {
                done = true;
            }
            durationCount++;
            // The angle keeps advancing during the off phase too, so each new burst starts turned
            // further on.
            currentAngle += speedAngle;
        }
    }
}
