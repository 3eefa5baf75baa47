/*
 * Moves an opponent in a straight line across the level, between two points 50 units outside the
 * level circle. On the first Do after init, the ship is placed at the point at _fromAngle and the
 * target is set at _toAngle. canLeaveLevel is raised so the ship may stay outside the boundary.
 * Each later Do adds acceleration toward the target, scaled by the speed multiplier, until the
 * ship is within STOP_THRESHOLD units. The move then lowers canLeaveLevel and marks itself done.
 */
using System;
using Transcripted.ships;
using Transcripted.levels;
using UnityEngine;

namespace Transcripted.scripting
{
    public class CrossLevel : BaseMove<OpponentShip>
    {
        /// <summary>
        /// The distance in units below which the ship counts as arrived.
        /// </summary>
        static int STOP_THRESHOLD = 5;
        private int _distance;
        private float _speedMultiplier;
        private float _fromAngle;
        private float _toAngle;
        private Boolean isTarget;

        public CrossLevel(float p_fromAngle, float p_toAngle, float p_speedMultiplier = 1f) :
            base("CROSS_LEVEL")
        {
            this._speedMultiplier = p_speedMultiplier;
            this._from = Vector2.zero;
            this._fromAngle = p_fromAngle;
            this._toAngle = p_toAngle;
        }

        override public void init()
        {
            base.init();

            this.isTarget = false;
            this._to = Vector2.zero;
        }
        override public void Do(OpponentShip p_opponent)
        {
            LevelRound level;
            Single levelRadius;
            Single dx, dy;
            Single distance;
            Single cx, cy;
            float ax, ay;

            base.Do(p_opponent);

            // An inertia stop clears isTarget, so the ship is placed back at the start point and
            // the crossing begins again.
            if (p_opponent.inertiaStop)
            {
                this.isTarget = false;
                p_opponent.inertiaStop = false;
            }

            if (!this.isTarget)
            {
                p_opponent.canLeaveLevel = true;
                level = (LevelRound) Main.ROOT.levelManager;
                cx = level.levelCenter.x;
                cy = level.levelCenter.y;
                levelRadius = level.levelRadius;
                // The y coordinate subtracts the sine, so angles turn the opposite way along y.
                // Example: with centre (800,800), radius 800 and angle 0, the start is (1650,800).
                p_opponent.x = level.levelCenter.x + (Single)Math.Cos(this._fromAngle) * (levelRadius + 50f);
                p_opponent.y = level.levelCenter.y - (Single)Math.Sin(this._fromAngle) * (levelRadius + 50f);
                this._to = new Vector2(level.levelCenter.x + (Single)Math.Cos(this._toAngle) * (levelRadius + 50f),
                                       level.levelCenter.y - (Single)Math.Sin(this._toAngle) * (levelRadius + 50f));
                this.isTarget = true;
            }

            dx = this._to.x - p_opponent.x;
            dy = this._to.y - p_opponent.y;

            distance = (Single)Math.Sqrt(dx * dx + dy * dy);
            if (distance < CrossLevel.STOP_THRESHOLD)
            {
                p_opponent.canLeaveLevel = false;
                this.done = true;
                return;
            }

            // Acceleration is added along the unit vector toward the target; the move only changes
            // velocity and never sets the position directly after the start.
            ax = p_opponent.acceleration * dx / distance * _speedMultiplier;
            ay = p_opponent.acceleration * dy / distance * _speedMultiplier;

            p_opponent.vx += ax;
            p_opponent.vy += ay;
        }
    }
}
