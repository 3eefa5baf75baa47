/*
 * Steers a ship toward a point by adding to its velocity on each Do until it is within five units.
 * init picks a fresh random aim inside a box of p_size centred on the target, so repeated runs end
 * in different spots.
 */
using System;
using UnityEngine;
using ZentaLix.Display.GUI;
using ZentaLix.Display;

using Transcripted.ships;

namespace Transcripted.scripting
{
	public class MoveTo<T> : Action<T> where T : BaseShip
	{
		static private int STOP_THRESHOLD = 5;

		private float _targetX;
		private float _targetY;
		private float _currentTargetX;
		private float _currentTargetY;

		private Vector2 _halfSize;

		private float _speedMultiplier;

		public MoveTo( float p_targetX, float p_targetY, Vector2 p_size, float p_speedMultiplier = 1 )
			: base( "MOVE_TO" )
		{
			_targetX = p_targetX;
			_targetY = p_targetY;

			// Stored halved so init can offset by up to half the size either way; a size of (100,
			// 60) aims within ±50 in x and ±30 in y.
			_halfSize = p_size/2;

			_speedMultiplier = p_speedMultiplier;
		}

		override public void init()
		{
			base.init();

			_currentTargetX = _targetX + UnityEngine.Random.Range( -_halfSize.x, _halfSize.x );
			_currentTargetY = _targetY + UnityEngine.Random.Range( -_halfSize.y, _halfSize.y );
		}

		override public void Do( T p_ship )
		{
			// Ships not marked alwaysActive do nothing while the avatar's collideWith mask shares
			// no bit with their collideTypes.
			if( !p_ship.alwaysActive && ( Main.ROOT.avatar.collideWith & p_ship.collideTypes ) <= 0 )
				return;

			base.Do( p_ship );

			float dx, dy, d;
			float tx = _currentTargetX - p_ship.x;
			float ty = _currentTargetY - p_ship.y;
			d = (float)Math.Sqrt( tx * tx + ty * ty );

			// The five-unit threshold also keeps d away from zero before the division below. A set
			// inertiaStop ends the move early and is cleared.
			if( d < STOP_THRESHOLD || p_ship.inertiaStop )
			{
				p_ship.inertiaStop = false;
				done = true;
				return;
			}
			else
			{
				// Adds acceleration along the unit direction: tx 30 and ty 40 give d 50, and
				// acceleration 0.35 then gives dx 0.21 and dy 0.28.
				dx = p_ship.acceleration * tx / d * _speedMultiplier;
				dy = p_ship.acceleration * ty / d * _speedMultiplier;
			}

			p_ship.vx += dx;
			p_ship.vy += dy;

		}


	}
}
