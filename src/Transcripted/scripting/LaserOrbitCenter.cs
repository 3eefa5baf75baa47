/*
 * Makes an opponent fire a pooled laser ray whose aim swings sinusoidally around the direction
 * toward a point set from the level's inner size, and keeps the opponent invulnerable while the
 * beam is live. Do is called repeatedly: it creates the ray once the opponent's display object is
 * active, and on each call re-aims it and fires it when ready. It ends when the opponent is
 * depopped or its object goes inactive; in the second case the optional actionOOR runs until it
 * reports done. The opponent's original invulnerability is stored on the first ray creation and
 * restored on finish.
 */
using System.Collections.Generic;
using UnityEngine;
using ZentaLix.Display;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.ships;

namespace Transcripted.scripting
{
	internal class LaserOrbitCenter : Action<OpponentShip>
	{
		private OpponentLaserRay ray;
		private float angle;
		private float _amplitude;
		private float _angularSpeed;
		private float _phase;
		private bool _isInit;
		private Action<OpponentShip> actionOOR;
		private rayConfSet _rayConfSet;
		private bool _isInvulnerable;
		private int _cooldown;
		private int _duration;
		private List<BaseShip> _ignoredships;
		private List<PrefabEntity> _ignoredPrefabs;
		
		public LaserOrbitCenter( rayConfSet p_rayConfSet, int p_duration = 60, int p_coolDown = 150,
											float p_amplitude = 0.5f, float p_angularSpeed = 0.01f, 
											Action<OpponentShip> p_actionOOR = null ,
											List<BaseEntity> p_ignoredEntities = null ) : base( "LASER_ORBIT_CENTER" )
		{
			_rayConfSet = p_rayConfSet;
			if( p_ignoredEntities != null )
			{
				_ignoredships = new List<BaseShip>();
				_ignoredPrefabs = new List<PrefabEntity>();
				foreach( BaseEntity entity in p_ignoredEntities )
				{
					if( entity is BaseShip ){
						_ignoredships.Add( entity as BaseShip );
					}else if(entity is PrefabEntity){
						_ignoredPrefabs.Add( entity as PrefabEntity );
					}
				}
			}
			actionOOR = p_actionOOR;
			_duration = p_duration;
			_cooldown = p_coolDown;
			_angularSpeed = p_angularSpeed;
			_amplitude = p_amplitude;
			_phase = 0;
		}
		
		public override void Do( OpponentShip p_opponent )
		{
			if( p_opponent.isDepop )
			{
				ray = null;
				done = true;
				return;
			}
			
			base.Do( p_opponent );
			
			if( ray != null )
			{
				// The swing is sin(_phase) * _amplitude radians. With the defaults 0.5 and 0.01,
				// the aim spans about ±28.6°, and one full swing takes about 628 advancing calls.
				angle = Mathf.Atan2( Main.ROOT.levelManager.innerLevelSize.y * 0.5f - p_opponent.y, Main.ROOT.levelManager.innerLevelSize.y*0.5f - p_opponent.x ) + Mathf.Sin( _phase ) * _amplitude;
				// _phase advances only while the beam is neither colliding nor blinking, so the
				// aim holds still during each shot.
				if( !ray.collidable && !ray.collideBeam.isBlinking )
				{
					_phase += _angularSpeed;
				}
				if( ray.isReadyToShoot )
				{
					ray.shoot( _cooldown );
				}
				ray.angle = angle;
				if( !ray.collidable )
				{
					p_opponent.invulnerable = _isInvulnerable;
				}
				else
				{
					p_opponent.invulnerable = true;
				}
			}
			if( ((Object2D)p_opponent.clip).go.active )
			{
				if( ray == null )
				{
					if( !_isInit )
					{
						// Captured once per init, so later ray re-creations don't store the forced
						// true value.
						_isInvulnerable = p_opponent.invulnerable;
						_isInit = true;
						p_opponent.invulnerable = true;
					}
					ray = Main.ROOT.levelManager.opponentRayPool.create();
					// On the first creation, angle still holds its earlier value (0 initially);
					// the next Do call sets ray.angle.
					float dirX = Mathf.Cos( angle );
					float dirY = Mathf.Sin( angle );
					ray.init( p_opponent.rayCollideWith, p_opponent, dirX, dirY,
								_rayConfSet.raySkin,
								_rayConfSet.damages, 
								_rayConfSet.width, 
								_duration,
								new List<string> { "FX_aimingBeam1", "FX_aimingBeam2" } );
					if( _ignoredPrefabs != null && _ignoredPrefabs.Count > 0 )
					{
						ray.ignoredPrefabs = _ignoredPrefabs;
					}
					
					if( _ignoredships != null && _ignoredships.Count > 0 )
					{
						ray.ignoredShips = _ignoredships;
					}
				}
			}
			else
			{
				if( actionOOR == null )
				{
					p_opponent.invulnerable = _isInvulnerable;
					done = true;
				}
				else
				{
					actionOOR.Do( p_opponent );
					if( actionOOR.isDone )
					{
						p_opponent.invulnerable = _isInvulnerable;
						done = true;
					}
				}
			}
		}
		
		public override void init()
		{
			base.init();
			// actionOOR is still null when the base constructor calls init, so this check matters
			// there; otherwise it resets the out-of-range action for reuse.
			if( actionOOR != null )
			{
				actionOOR.init();
			}
			_isInit = false;
			_phase = 0;
		}
	}
}
