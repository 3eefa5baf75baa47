/*
 * Scripted boss attack: while the alien boss is fighting, it fires volleys of pooled plasma
 * bullets in three spread groups, then marks itself done after a set number of counted frames. Do
 * runs once per frame, and init resets the count so the action can be reused.
 */
using ZentaLix.DataS;
using System;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.ships;

namespace Transcripted.scripting
{
    public class Shoot_AlienBoss:Action<PrefabEntity>
    {

        Transcripted.config.bulletConfSet plasma;
        int duration,
        durationCount,shootFrameInterval;
        float offsetAngle;
        int armsNum;
        private Action<PrefabEntity> actionOOR;

        public Shoot_AlienBoss(Transcripted.config.bulletConfSet p_plasma, int p_duration, int p_shootFrameInterval = 20, int p_armsNum = 6, float p_offsetAngle = 4f):base("SHOOT_ALIEN_BOSS")
        {
            plasma = p_plasma;
            durationCount = 0;
            duration = p_duration;
            shootFrameInterval = p_shootFrameInterval;
            armsNum = p_armsNum;
            offsetAngle = p_offsetAngle;
        }

        public override void init()
        {
            base.init();
            durationCount = 0;
        }

        /// <summary>
        /// Frames when the boss is not fighting return before the counter, so they do not count.
        /// Example, duration 100, interval 20: volleys at counts 0, 20, 40, 60 and 80, nothing from
        /// 81 to 100, done at 101.
        /// </summary>
        public override void Do(PrefabEntity p_opponent)
        {
            Boss_Alien boss = (Boss_Alien)((AlienBoss_Core)p_opponent).boss;
            if (boss.currentState != Boss_Alien.AlienBossState.isFighting)
                return;

            base.Do(p_opponent);
            

            if (durationCount < duration)
            {
                if (durationCount % shootFrameInterval == 0)
                {
                    float control_angle = 68;
                    for (int j = 0; j < 3; j++)
                    {
                        for (int i = 0; i < armsNum; i++)
                        {
                            // Angle in degrees: boss rotation plus 68, plus 120 per group, plus
                            // the arm offset centred on the group; six arms at offset 4 sit at
                            // -10, -6, -2, 2, 6 and 10.
                            float vx = 220 * (float)Math.Cos((boss.arcRotation + control_angle + j * 120 + i * offsetAngle - (armsNum - 1) * offsetAngle * 0.5f) / 180 * 3.14f);
                            float vy = -220 * (float)Math.Sin((boss.arcRotation + control_angle + j * 120 + i * offsetAngle - (armsNum - 1) * offsetAngle * 0.5f) / 180 * 3.14f);

                            float dx = vx;
                            float dy = vy;

                            Pool<Transcripted.bullets.Plasma> p = Main.ROOT.levelManager.opponentPlasmaPool;
                            Plasma b = p.create();
                            b.init(p_opponent.bulletCollideWith, boss.x + vx, boss.y + vy, dx, dy, plasma.bulletSkin,
                                                               plasma.velocity, plasma.damages, plasma.collideRadius, plasma.fxImpactId);
                            boss.lightPulseMultiplier = 5;
                        }
                    }
                }
            }

            if (durationCount > duration)
            {
                done = true;
                
            }

            durationCount++;
        }
    }
}
