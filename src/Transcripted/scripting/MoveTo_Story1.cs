/*
 * Pushes a ship toward one random point by adding acceleration along the direction to it on each
 * call. It finishes when the ship is within 5 units or inertiaStop is set. The point is chosen in
 * init, so init has to run before Do.
 */
using System;
using Transcripted.ships;
using UnityEngine;

namespace Transcripted.scripting
{
	public class MoveTo_Story1<T> : Action<T> where T : BaseShip
	{
		private static int STOP_THRESHOLD = 5;

		private float _targetX;

		private float _targetY;

		private float _currentTargetX;

		private float _currentTargetY;

		private Vector2 _halfSize;

		private float _speedMultiplier;

		public MoveTo_Story1(float p_speedMultiplier = 1f)
			: base("MOVE_STORY1")
		{
			this._speedMultiplier = p_speedMultiplier;
		}

		public override void init()
		{
			base.init();
			// Random.value lies in [0, 1], so x falls in [300, 1300] and y within 400 of the
			// camera centre. A value of 0.25 gives x 1050.
			this._currentTargetX = 1300f - UnityEngine.Random.value * 1000f;
			this._currentTargetY = Main.ROOT.camManager.camCenterY + 400f - UnityEngine.Random.value * 800f;
		}

		public override void Do(T p_ship)
		{
			// Acts only when the ship is always active or the avatar's collision mask shares a bit
			// with the ship's types. Otherwise the call does nothing, not even the base step.
			if (p_ship.alwaysActive || (Main.ROOT.avatar.collideWith & p_ship.collideTypes) > CollideType.NONE)
			{
				base.Do(p_ship);
				float num = this._currentTargetX - p_ship.x;
				float num2 = this._currentTargetY - p_ship.y;
				float num3 = (float)Math.Sqrt((double)(num * num + num2 * num2));
				if ((num3 < (float)MoveTo_Story1<T>.STOP_THRESHOLD || p_ship.inertiaStop))
				{
					// inertiaStop is consumed here, so the next action starts with it cleared.
					p_ship.inertiaStop = false;
					this.done = true;
					return;
				}
				// The added velocity has length acceleration times _speedMultiplier, whatever the
				// distance.
				float num4 = p_ship.acceleration * num / num3 * this._speedMultiplier;
				float num5 = p_ship.acceleration * num2 / num3 * this._speedMultiplier;
				p_ship.vx += num4;
				p_ship.vy += num5;
			}
		}
	}
}
