/*
 * Steers a ship toward a random point around a fixed arena centre by adding acceleration toward it
 * on each call, finishing once the ship is within 5 units or requests an inertia stop.
 */
using System;

using ZentaLix.Display;
using ZentaLix.DataS;
using Transcripted.ships;

using UnityEngine;

namespace Transcripted.scripting
{
	public class AlienBoss_Move<T> : Action<T>
	where T : BaseShip
	{
		private float _targetX;
		private float _targetY;
		private float _currentTargetX;
		private float _currentTargetY;
		
		private const int STOP_THRESHOLD = 5;
		private float _speedMultiplier;
		
		
		public AlienBoss_Move() : base("ALIEN_BOSS_MOVE")
		{
			_targetX = 1100f;
			_targetY = 900f;
			_speedMultiplier = 1f;
		}
		
		
		public override void init()
		{
			base.init();
			
			// The radius is uniform in [0, 800], so targets cluster toward (1100, 900) rather than
			// spreading evenly over the disc.
			float a = UnityEngine.Random.value*Mathf.PI*2;
			float r = UnityEngine.Random.value*800f;
			_currentTargetX = 1100f + r*(float)System.Math.Cos(a);
			_currentTargetY = 900f - r*(float)System.Math.Sin(a);
		}
		
		
		public override void Do(T p_ship)
		{
			// Acts only for always-active ships or ships whose collide types overlap what the
			// avatar collides with.
			if(p_ship.alwaysActive || (Main.ROOT.avatar.collideWith & p_ship.collideTypes) > 0)
			{
				base.Do(p_ship);
				
				float vnX = 0;
				float vnY = 0;
				float normal = (float)Math.Sqrt((_currentTargetX - p_ship.x)*(_currentTargetX - p_ship.x) + (_currentTargetY - p_ship.y)*(_currentTargetY - p_ship.y));
				
				if(normal < STOP_THRESHOLD || p_ship.inertiaStop)
				{
					p_ship.inertiaStop = false;
					done = true;
				} else {
					// Adds acceleration along the unit vector to the target; e.g. an offset of
					// (300, -400) with acceleration 0.1 adds (0.06, -0.08). Velocity accumulates,
					// so the ship can overshoot.
					vnX = p_ship.acceleration*(_currentTargetX - p_ship.x)/normal*_speedMultiplier;
					vnY = p_ship.acceleration*(_currentTargetY - p_ship.y)/normal*_speedMultiplier;
					
					p_ship.vx += vnX;
					p_ship.vy += vnY;
				}
			}
		}
	}
}
