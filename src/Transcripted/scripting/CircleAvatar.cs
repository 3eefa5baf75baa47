/*
 * Steers an opponent into an orbit around the avatar, for a limited number of calls. Each call
 * adds a radial pull toward a target radius and a sideways push.
 */
using System;
using Transcripted.ships;
using UnityEngine;

namespace Transcripted.scripting
{
	internal class CircleAvatar : BaseMove<OpponentShip>
	{
		private float _speedMultiplier;
		private float _minOrbitRadius;
		private float _maxOrbitRadius;
		private float _targetOrbitRadius;
		private float _currentOrbitRadius;
		private Vector2 _attractionVector;
		private bool _isRotatingCW;
		private int _currentDuration;
		private int _duration;

		public CircleAvatar(float p_minOrbitRadius, float p_maxOrbitRadius, int p_duration = 120, float p_speedMultiplier = 1f)
			: base("BASE_MOVE")
		{
			this._speedMultiplier = p_speedMultiplier;
			this._minOrbitRadius = p_minOrbitRadius;
			this._maxOrbitRadius = p_maxOrbitRadius;
			this._duration = p_duration;
		}
		public override void init()
		{
			base.init();
			// The target radius is picked once per init. Random.Range with floats can return
			// either end.
			this._targetOrbitRadius = UnityEngine.Random.Range(_minOrbitRadius, _maxOrbitRadius);
			this._isRotatingCW = false;
			this._currentDuration = 0;
		}

		public override void Do(OpponentShip p_opponent)
		{
			base.Do(p_opponent);
			// The post-increment compares the old count, so with a duration of 120 the move is
			// marked done on the 122nd call. That call still applies velocity.
			if (this._currentDuration++ > this._duration)
			{
				this.done = true;
			}
			if (p_opponent.inertiaStop)
			{
				// The direction flips on every call where inertiaStop is set.
				this._isRotatingCW = !this._isRotatingCW;
			}
			Vector2 v = new Vector2(p_opponent.x, p_opponent.y) - new Vector2(Main.ROOT.avatar.x, Main.ROOT.avatar.y);
			this._currentOrbitRadius = v.magnitude;
			if (this._currentOrbitRadius > this._targetOrbitRadius)
			{
				this._attractionVector = -v.normalized;
			}
			else
			{
				this._attractionVector = v.normalized;
			}
			// The radial part uses 0.4 of acceleration and the tangential part 0.6.
			Vector2 vector = this._attractionVector * 0.4f * p_opponent.acceleration;
			Vector2 vector2;

			// Both branches give the same perpendicular of the avatar-to-opponent direction, so
			// the orbit direction does not change when the radial pull flips. At zero distance
			// both vectors are zero and nothing is added.
			if (Vector2.Dot(this._attractionVector, v) > 0f)
			{
				vector2 = new Vector2(this._attractionVector.y, -this._attractionVector.x);
			}
			else
			{
				vector2 = -new Vector2(this._attractionVector.y, -this._attractionVector.x);
			}
			Vector2 vector3 = vector2 * 0.6f * p_opponent.acceleration;
			if (this._isRotatingCW)
			{
				vector3 = -vector3;
			}
			Vector2 vector4 = vector3 + vector;
			float num = vector4.x * this._speedMultiplier;
			float num2 = vector4.y * this._speedMultiplier;
			p_opponent.vx += num;
			p_opponent.vy += num2;
		}
	}
}
