/*
 * Drives a dart opponent through a loop of three states. In HEADING it turns its facing angle
 * toward a target. In WAITING it keeps turning while its turn-rate limit shrinks. In CHARGE it
 * launches along that angle, with speed and animation rate fading to zero over the charge. After a
 * charge the next target is the avatar if it is within 400 units, otherwise a random level point.
 * headTowardTarget keeps an angular velocity that changes by ar per frame and is capped by vr_max.
 */
using System;
using UnityEngine;
using Transcripted.ships;
using Transcripted.bullets;
using Transcripted.fxs;

namespace Transcripted.scripting
{
    public class DartBehavior : BaseMove<OpponentShip>
    {
        private int waitDuration = 30;
        private int waitCounter;
        private int chargeDuration = 40;
        private int chargeCounter;
        private float chargeSpeed = 20f;

        private float _speedMultiplier = 1f;

        private enum DartState
        {
            HEADING,
            WAITING,
            CHARGE
        }

        private DartState currentState;

        /// <summary>
        /// Both values are in radians per frame: the turn speed may reach 0.2, and it changes by at
        /// most 0.04 per frame.
        /// </summary>
        private float vr_max_origin = 200f / 1000f;
        private float ar = 40f / 1000f;

        private float angle;

        private float vr_current;
        private float vr_max;

        private float targetX;
        private float targetY;

        public DartBehavior(float p_speedMultiplier = 1f)
            : base("DART_BEHAVIOR")
        {
            // -666 marks the angle as not yet set, and init does not reset it, so a re-initialised
            // dart keeps its old facing.
            angle = -666;
            _speedMultiplier = p_speedMultiplier;
        }

        public override void init()
        {
            base.init();
            vr_current = 0;
            vr_max = vr_max_origin;

            waitCounter = 0;
            chargeCounter = 0;

            currentState = DartState.HEADING;
        }

        public override void Do(OpponentShip p_opponent)
        {
            //第一次进入赋angle值
            if (angle == -666)
            {
                angle = (float)Math.Atan2(Main.ROOT.levelManager.innerLevelSize.x * 0.5f - p_opponent.y, Main.ROOT.levelManager.innerLevelSize.y * 0.5f - p_opponent.x);
                // The first target comes from getRandomLevelPoint. Later targets are chosen only
                // when a charge ends.
                Vector2 _target = getRandomLevelPoint(p_opponent, 100, 150);
                targetX = _target.x;
                targetY = _target.y;
            }

            base.Do(p_opponent);

            //当前目标坐标相对该敌机的方向角
            float directionAngle = (float)Math.Atan2(targetY - p_opponent.y, targetX - p_opponent.x);

            // The CHARGE branch uses this cast, so that state needs the opponent to be a Dart.
            Dart _dart = p_opponent as Dart;

            switch (currentState)
            {
                case DartState.HEADING:
                    headTowardTarget(p_opponent);
                    // Switches to WAITING once the heading is within 22.5 degrees (about 0.393
                    // rad) of the target direction. For example, angle 0.3 against direction 0.1
                    // gives 0.2, which switches.
                    if (Math.Abs(angle - directionAngle) % Mathf.PI < 22.5f / 180f * Mathf.PI)
                    {
                        currentState = DartState.WAITING;
                    }
                    break;
                case DartState.WAITING:
                    headTowardTarget(p_opponent);
                    if (vr_max > 0)
                        vr_max *= 0.95f;
                    if (waitCounter < waitDuration)
                    {
                        waitCounter++;
                    }
                    else
                    {
                        currentState = DartState.CHARGE;
                        chargeCounter = 0;
                    }
                    break;
                case DartState.CHARGE:
                    // Speed falls linearly from 20 to 0 over the charge. At chargeCounter 20 the
                    // factor is 0.5, giving 10. The last frame runs at counter 40 with factor 0,
                    // after which the counter reaches 41 and the state resets.
                    p_opponent.vx = chargeSpeed * (float)Math.Cos(angle) * (1f - chargeCounter / (float)chargeDuration);
                    p_opponent.vy = chargeSpeed * (float)Math.Sin(angle) * (1f - chargeCounter / (float)chargeDuration);
                    // The animation speed follows the same factor, dropping from 90 FPS to 30.
                    _dart.clip.FPS = 30 + (int)((1f - chargeCounter / (float)chargeDuration) * 60f);
                    _dart.lightClip.FPS = 30 + (int)((1f - chargeCounter / (float)chargeDuration) * 60f);

                    chargeCounter ++;

                    // Each charge frame leaves two white bubbles within about 10 units of the
                    // ship.
                    for (int i = 0; i < 2; ++i)
                    {
                        FX_OneFrame fx = Main.ROOT.levelManager.fxOneFramePool.create();
                        float _alpha = UnityEngine.Random.value * 0.75f + 0.25f;
                        fx.init("MCE_WhiteBubble", p_opponent.x + 10f - Mathf.Abs(UnityEngine.Random.value) * 20f, p_opponent.y + 10f - Mathf.Abs(UnityEngine.Random.value) * 20f, 5, 3,
                            30, 1f - Mathf.Abs(UnityEngine.Random.value) * 2f, 1f - Mathf.Abs(UnityEngine.Random.value) * 2f, Mathf.Abs(UnityEngine.Random.value) * 1.5f, 0, _alpha,_alpha,_alpha, 0, 0,0.3f);
                        fx.z = Main.fxAdditiveDepth;
                    }

                    if (chargeCounter > chargeDuration)
                    {
                        currentState = DartState.HEADING;
                        waitCounter = 0;
                        vr_max = vr_max_origin;

                        // Compares squared distance with 400 squared, so the dart only chases the
                        // avatar when it is within 400 units.
                        if ((p_opponent.x - Main.ROOT.avatar.x) * (p_opponent.x - Main.ROOT.avatar.x) +
                            (p_opponent.y - Main.ROOT.avatar.y) * (p_opponent.y - Main.ROOT.avatar.y) < 400 * 400)
                        {
                            targetX = Main.ROOT.avatar.x;
                            targetY = Main.ROOT.avatar.y;
                        }
                        else
                        {
                            Vector2 _target = getRandomLevelPoint(p_opponent, 100, 150);
                            targetX = _target.x;
                            targetY = _target.y;
                        }
                    }
                    break;
            }

            //将clip设置为角度
            p_opponent.clip.rotation = -angle / Mathf.PI * 180;
        }

        private void headTowardTarget(OpponentShip p_opponent)
        {
            //各种计算
            //当前目标坐标相对该敌机的方向角
            float _angle = (float)Math.Atan2(targetY - p_opponent.y, targetX - p_opponent.x);

            // A gap larger than PI means the shorter turn crosses the ±PI seam, so the turn
            // direction is flipped. For example, angle 3.0 with target -3.0 gives a gap of 6.0,
            // and the turn speed grows positive, wrapping past PI toward -3.0.
            if (Math.Abs(_angle - angle) > Mathf.PI)
            {
                if (_angle > angle)
                    vr_current = vr_current - ar > -vr_max ? vr_current - ar : -vr_max;
                else
                    vr_current = vr_current + ar < vr_max ? vr_current + ar : vr_max;
            }
            else
            {
                if (_angle > angle)
                    vr_current = vr_current + ar < vr_max ? vr_current + ar : vr_max;
                else
                    vr_current = vr_current - ar > -vr_max ? vr_current - ar : -vr_max;
            }
            angle += vr_current;
            // These two lines wrap the angle back into -PI to PI so the gap test above stays
            // valid.
            angle = angle > Mathf.PI ? angle - 2 * Mathf.PI : angle;
            angle = angle < -Mathf.PI ? angle + 2 * Mathf.PI : angle;
        }
    }
}
