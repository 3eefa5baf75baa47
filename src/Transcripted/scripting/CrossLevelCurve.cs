/*
 * Sends an opponent on a curving path across a round level. On its first Do it places the ship
 * just outside the rim at the start angle, allows it to leave the level and heads it through the
 * centre. After that, each frame accelerates it along a heading that turns by a fixed step. The
 * move finishes once the ship is farther than rim + 100 from the centre, and canLeaveLevel is
 * cleared then. init clears the start flag so the move can run again, and Do needs the level
 * manager to be a LevelRound.
 */
using System;
using Transcripted.ships;
using UnityEngine;
using Transcripted.levels;
using Transcripted.bullets;
using Transcripted.weapons;

namespace Transcripted.scripting
{
    public class CrossLevelCurve : BaseMove<OpponentShip>
    {
        private int _distance;
        private float _speedMultiplier;
        private float _rotSpeed;
        private float _fromAngle;

        private float _currentAngle;
        private bool isTarget = false;

        public CrossLevelCurve(float p_fromAngle,float p_rotSpeed,float p_speedMultiplier = 1f)
            : base("CROSS_LEVEL_CURVE")
        {
            _speedMultiplier = p_speedMultiplier;
            _fromAngle = p_fromAngle;
            _from = Vector2.zero;
            _rotSpeed = p_rotSpeed;
        }

        public override void init()
        {
            base.init();
            isTarget = false;
            _to = Vector2.zero;
        }

        public override void Do(OpponentShip p_opponent)
        {
            LevelRound lvRef = (LevelRound)Main.ROOT.levelManager;
            float lvCenterX = lvRef.levelCenter.x;
            float lvCenterY = lvRef.levelCenter.y;
            float lvRadius = lvRef.levelRadius;

            base.Do(p_opponent);

            if (!isTarget)
            {

                p_opponent.canLeaveLevel = true;

                // The spawn point is at radius + 80 along the start angle, and y is subtracted
                // because screen y grows downward.
                p_opponent.x = lvRef.levelCenter.x + (float)Math.Cos(_fromAngle) * (lvRadius + 80);
                p_opponent.y = lvRef.levelCenter.y - (float)Math.Sin(_fromAngle) * (lvRadius + 80);

                // Adding PI points the first heading from the spawn point straight back through
                // the centre.
                _currentAngle = _fromAngle + Mathf.PI;

                isTarget = true;
            }

            // This is the squared distance to the centre, compared below with the squared exit
            // radius so no square root is needed. With radius 300 the limit is 400 * 400 = 160000,
            // and the spawn at 380 stays inside it, so the move does not end on its first frame.
            float _vectorX = (lvRef.levelCenter.x - p_opponent.x) * (lvRef.levelCenter.x - p_opponent.x) + (lvRef.levelCenter.y - p_opponent.y) * (lvRef.levelCenter.y - p_opponent.y);

            float _x = (float)Math.Cos(_currentAngle);
            float _y = -(float)Math.Sin(_currentAngle);
            _currentAngle += _rotSpeed;

            // Converts the heading from radians to degrees, with a 90-degree offset for the
            // sprite.
            p_opponent.rotation = _currentAngle / Mathf.PI * 180 - 90;

            if (_vectorX > (lvRadius + 100) * (lvRadius + 100))
            {
                p_opponent.canLeaveLevel = false;
                done = true;
                return;
            }

            // Thrust is added to velocity every frame along the current heading, and nothing in
            // this move caps the speed.
            float ax = p_opponent.acceleration * _x * _speedMultiplier;
            float ay = p_opponent.acceleration * _y * _speedMultiplier;

            p_opponent.vx += ax;
            p_opponent.vy += ay;
        }
    }
}
