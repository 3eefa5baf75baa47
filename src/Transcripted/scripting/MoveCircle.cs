/*
 * Steers an opponent toward a ring around a fixed center by adding to its velocity on each Do
 * call. One part pulls it toward a target radius that init picks at random, and the other pushes
 * it along the ring so it circles the center. The push is 25% radial and 75% tangential of the
 * ship's acceleration, then scaled by the speed multiplier. Nothing here sets done, so the ship
 * keeps circling until something else ends the move.
 */
using System;
using UnityEngine;

using Transcripted.ships;

namespace Transcripted.scripting
{
	internal class MoveCircle : BaseMove<OpponentShip>
	{
		private float _speedMultiplier;
		private Vector2 _rotationCenter;
		private float _minOrbitRadius;
		private float _maxOrbitRadius;
		private float _targetOrbitRadius;
		private float _currentOrbitRadius;
		private Vector2 _attractionVector;
		private float _radialSpeed;

		public MoveCircle(Vector2 p_rotationCenter, float p_minOrbitRadius, float p_maxOrbitRadius, float p_speedMultiplier = 1f) : base("BASE_MOVE")
		{
			_speedMultiplier = p_speedMultiplier;
			_rotationCenter = p_rotationCenter;
			_minOrbitRadius = p_minOrbitRadius;
			_maxOrbitRadius = p_maxOrbitRadius;
			_radialSpeed = 0f;
		}

		public override void init()
		{
			base.init();
			// Must run before Do; until it does, the target radius is 0 and the ship is always
			// pulled inward.
			_targetOrbitRadius = UnityEngine.Random.Range(_minOrbitRadius, _maxOrbitRadius);
		}

		public override void Do(OpponentShip p_opponent)
		{
			base.Do(p_opponent);
			var op_pos = new Vector2(p_opponent.x, p_opponent.y);
			var rc_to_op = op_pos - _rotationCenter;
			_currentOrbitRadius = rc_to_op.magnitude;

			// Outside the target radius the pull points inward, and at or inside it the pull
			// points outward. At the exact center the normalized offset is zero, so no force is
			// added.
			if (_currentOrbitRadius > _targetOrbitRadius)
			{
				_attractionVector = -rc_to_op.normalized;
			}
			else
			{
				_attractionVector = rc_to_op.normalized;
			}
			var rad_dir = _attractionVector * 0.25f * p_opponent.acceleration;
			Vector2 angularVelocity;
			// Both branches give the same tangent (r.y, -r.x) for the unit offset r. With r =
			// (1,0), an inward pull (-1,0) gives -(0,1) = (0,-1) and an outward pull (1,0) gives
			// (0,-1), so the spin never reverses when the ship crosses the target radius.
			if (Vector2.Dot(_attractionVector, rc_to_op) > 0)
			{
				angularVelocity = new Vector2(_attractionVector.y, -_attractionVector.x);
			}
			else
			{
				angularVelocity = -new Vector2(_attractionVector.y, -_attractionVector.x);
			}
			var ang_dir = angularVelocity * 0.75f * p_opponent.acceleration;

			var tmp = (ang_dir + rad_dir);
			float vx = tmp.x * _speedMultiplier;
			float vy = tmp.y * _speedMultiplier;
			p_opponent.vx += vx;
			p_opponent.vy += vy;
		}
	}
}
