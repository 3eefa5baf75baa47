/*
 * Moves an enemy missile that trails a line and weaves toward its aim. init tilts the given
 * direction by a random angle, and each update turns the velocity back past the original heading,
 * reverses the turn, and then straightens out. The trail object is created once in the constructor
 * and parented to the clip so it follows the missile. init and clear switch the trail on and off,
 * and destroy removes it.
 */
using System;
using Transcripted.ships;
using Transcripted.fxs;
using UnityEngine;
using ZentaLix.Display;
using ZentaLix.DataS;
namespace Transcripted.bullets
{
	public class MissileOpponent : BaseBullet<MissileOpponent>, INodeListable<MissileOpponent>
	{
		public GameObject trailGO;
		public TrailRenderer trailRenderer;
		
		/// <summary>
		/// This is the turn per update in radians. Its sign gives the turn direction, and it is set
		/// to zero once the weave ends.
		/// </summary>
		private float _radialSpeed;
		private float _initAngle;
		private float _currentAngle;
		private bool _target1Flag;
		private float _target1treshold;
		private bool _target2Flag;
		private float _cosUpdate;
		private float _sinUpdate;
		private float _velocityFactor;
		
		
		public override MissileOpponent prev {
			get;
			set;
		}
		
		public override MissileOpponent next {
			get;
			set;
		}
		
		public override TList<MissileOpponent> parentList {
			get;
			set;
		}
		
		
		public MissileOpponent () {
			trailGO = UnityEngine.Object.Instantiate( Resources.Load( "Prefabs/MissileTrailerOpponent" ) as GameObject ) as GameObject;
			trailRenderer = trailGO.GetComponent<TrailRenderer>();
			trailRenderer.time = 1;
			trailRenderer.startWidth = 3;
			trailRenderer.endWidth = 0.2f;
			trailGO.transform.parent = clip.go.transform;
		}
		
		
		public virtual void init( CollideType p_collideWith, float p_shooterX, float p_shooterY, float p_dx, float p_dy, string p_animation, float p_velocity = 10, Damage[] p_damage = null, int p_collideRadius = 2, float p_radialSpeed = 0.02f ) {
			collideWith = p_collideWith;
			_radialSpeed = p_radialSpeed;
			
			if ( p_animation.Length == 0 ) {
				clip.init( "bullets_plasma_blue1" );
			} else {
				clip.init( p_animation );
			}
			
			// Compute trajectory to add random gap ..
			_initAngle = ( UnityEngine.Random.value * 2 - 1 ) * Mathf.PI * 0.4f;
			
			// The turn is set to run against the random offset, so the missile swings back toward
			// the requested direction. For example, an offset of 0.5 rad gives a turn of -0.02 per
			// update.
			if ( _initAngle > 0 ) {
				_radialSpeed = -_radialSpeed;
			}
			
			_currentAngle = _initAngle;
			
			// This threshold makes the missile overshoot the original heading by 30% of the offset
			// before the turn reverses.
			_target1treshold = -_initAngle * 0.3f;
			
			float cosinus = Mathf.Cos( _initAngle );
			float sinus = Mathf.Sin( _initAngle );
			
			_target1Flag = false;
			_target2Flag = false;
			
			// This is a standard 2D rotation of (p_dx, p_dy) by _initAngle, which lies within
			// ±0.4π, about ±72°.
			float dx = p_dx * cosinus - p_dy * sinus;
			float dy = p_dx * sinus + p_dy * cosinus;
			_velocityFactor = 1.3f;
			
			clip.rotation = -( int )( 100 * ( 180 * Math.Atan2( dy, dx ) / Math.PI ) ) / 100;
			velocity = p_velocity;
			damage = p_damage;
			collideRadius = p_collideRadius;
			collidable = true;
			
			float dist = ( float )Math.Sqrt( dx * dx + dy * dy );
			vx = velocity * dx / dist;
			vy = velocity * dy / dist;
			
			setPosition( p_shooterX, p_shooterY );
			
			clip.go.active = true;
			clip.go.renderer.enabled = true;
			
			
			trailGO.active = true;
			trailGO.renderer.enabled = true;

			
			// The cosine and sine are cached so update can turn the velocity without trigonometry
			// each frame. They are recomputed wherever _radialSpeed changes.
			_cosUpdate = Mathf.Cos( _radialSpeed );
			_sinUpdate = Mathf.Sin( _radialSpeed );
			
			Main.ROOT.soundManager.playHostileShoot();
		}
		
		
		public override void update() {
			base.update();
			_currentAngle += _radialSpeed;
			
			vx = vx * _cosUpdate - vy * _sinUpdate;
			vy = vx * _sinUpdate + vy * _cosUpdate;
			
			// The speed factor starts at 1.3 and shrinks by 8% per update, down to about 0.3,
			// during the first swing. It then grows by 10% per update until it reaches at least 1.
			if ( !_target1Flag ) {
				if ( _velocityFactor > 0.3f ) {
					_velocityFactor *= 0.92f;
				}
			} else if ( _velocityFactor < 1 ) {
				_velocityFactor *= 1.1f;
			}
			
			// Worked case: with an offset of 0.5 and a turn of -0.02, after 33 updates the angle
			// is -0.16, below the -0.15 threshold, so the turn flips to +0.02. About eight or nine
			// updates later the angle passes 0 and turning stops.
			if ( !_target1Flag ) {
				if ( _radialSpeed < 0 && _currentAngle < _target1treshold || _radialSpeed > 0 && _currentAngle > _target1treshold ) {
					_target1Flag = true;
					
					_radialSpeed = -_radialSpeed;
					
					_cosUpdate = Mathf.Cos( _radialSpeed );
					_sinUpdate = Mathf.Sin( _radialSpeed );
				}
			} else if ( _target1Flag && !_target2Flag ) {
				if ( _radialSpeed < 0 && _currentAngle < 0 || _radialSpeed > 0 && _currentAngle > 0 ) {
					_target2Flag = true;
					
					_radialSpeed = 0;
					
					_cosUpdate = Mathf.Cos( _radialSpeed );
					_sinUpdate = Mathf.Sin( _radialSpeed );
				}
			}
			
			//  Missile Rotation
			clip.rotation -= ( float )( 180 * _radialSpeed / Mathf.PI );
			
			setPosition( x + vx * _velocityFactor, y + vy * _velocityFactor );
		}
		
		
		public override void explode() {
			FX explosionFX = Main.ROOT.levelManager.fxPool.create();
			// The impact and flare effects come from the level's effect pools and are placed at
			// the missile's current position.
			explosionFX.init( "FX_redimpact", x, y, 0f, 0f, 0f, 1f );
			
			var flare = Main.ROOT.levelManager.fxOneFramePool.create();
			flare.init( "flares_orange", x, y, 3, 5, 10, 0f, 0f, 0f, 0f, 0.1f, 3f, 6f, 0f, 0f, 1f, 0f );
			explosionFX.z = Main.fxAdditiveDepth;
		}
		
		
		public override void clear() {
			base.clear();
			trailGO.active = false;
			trailGO.renderer.enabled = false;
		}
		
		
		public override void destroy() {
			UnityEngine.Object.Destroy( trailRenderer );
			clip.trueDestroy();
			trailRenderer = null;
		}
	}
}
