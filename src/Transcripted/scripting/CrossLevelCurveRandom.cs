/*
 * Sends an opponent on a curving pass through the level. On the first Do the ship is placed at a
 * random point 50 units outside the level radius, heading toward the centre. Each call then turns
 * the heading by _rotSpeed, sets the ship's rotation from it and adds acceleration along it. The
 * move ends once the ship is farther than radius + 50 from the centre, when canLeaveLevel is
 * lowered and done is set.
 */
using System;
using Transcripted.ships;
using Transcripted.levels;
using UnityEngine;

namespace Transcripted.scripting
{
    public class CrossLevelCurveRandom : BaseMove<OpponentShip>
    {
        private int _distance;
        private float _speedMultiplier;
        private float _rotSpeed;
        private float _currentAngle;
        private Boolean isTarget;

        public CrossLevelCurveRandom(float p_rotSpeed, float p_speedMultiplier = 1f) :
            base("CROSS_LEVEL_CURVE_RANDOM")
        {
            this._speedMultiplier = p_speedMultiplier;
            this._from = Vector2.zero;
            this._rotSpeed = p_rotSpeed;
        }

        override public void init()
        {
            base.init();

            this.isTarget = false;
            this._to = Vector2.zero;
        }
        override public void Do(OpponentShip p_opponent)
        {
            LevelRound level = (LevelRound)Main.ROOT.levelManager;
            Single cx = level.levelCenter.x;
            Single cy = level.levelCenter.y;
            Single levelRadius = level.levelRadius;

            base.Do(p_opponent);

            bool firstStep = !this.isTarget;
            if (firstStep)
            {
                p_opponent.canLeaveLevel = true;
                // Adding π to the start angle makes the first heading point straight at the level
                // centre.
                float angle = UnityEngine.Random.value * 2f * Mathf.PI;
                p_opponent.x = cx + (Single)Math.Cos(angle) * (levelRadius + 50f);
                p_opponent.y = cy - (Single)Math.Sin(angle) * (levelRadius + 50f);
                _currentAngle = angle + (float)Math.PI;
                this.isTarget = true;
            }

            float distance;
            float ax, ay;

            // This is the squared distance from the centre, compared below with the squared radius
            // + 50 so no square root is needed.
            distance = ((float)cx - p_opponent.x) * ((float)cx - p_opponent.x) + ((float)cy - p_opponent.y) * ((float)cy - p_opponent.y);

            // Thrust uses the heading from before this step's turn, while the displayed rotation
            // uses the turned heading.
            float cos = Mathf.Cos(_currentAngle);
            float sin = -Mathf.Sin(_currentAngle);
            // An inertia stop turns the heading by ten steps' worth at once and clears the stop
            // flag.
            if (p_opponent.inertiaStop)
            {
                this._currentAngle += 10 * this._rotSpeed;
                p_opponent.inertiaStop = false;
            }
            else
            {
                this._currentAngle += this._rotSpeed;
            }

            // Converts the heading from radians to degrees, minus 90. Example: a heading of π
            // gives 90.
            p_opponent.rotation = (_currentAngle) / Mathf.PI * 180 - 90;

            // Skipped on the first step, where the start point may round to just outside
            // radius + 50 and would end the move at once.
            if (!firstStep && distance > (levelRadius + 50) * (levelRadius + 50))
            {
                p_opponent.canLeaveLevel = false;
                this.done = true;
                return;
            }

            ax = p_opponent.acceleration * cos * _speedMultiplier;
            ay = p_opponent.acceleration * sin * _speedMultiplier;

            p_opponent.vx += ax;
            p_opponent.vy += ay;
        }
    }
}
