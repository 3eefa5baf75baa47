/*
 * Fires a bullet that leaves its shooter at a random angle off the aimed direction, swings past
 * that direction to the other side, then swings back and flies straight along roughly the aimed
 * heading. init sets the random offset, velocity, collision data and per-step turn, and must run
 * before update. update turns the velocity by a cached cos/sin pair each call, and reverses or
 * zeroes the turn at two angle thresholds. A speed factor first slows the missile and then
 * restores it after the first reversal. Each instance owns a trail object that init shows and
 * clear hides, while explode spawns impact effects and a sound.
 */
using System;
using UnityEngine;

using ZentaLix;
using ZentaLix.DataS;
using ZentaLix.Display;

using Transcripted.fxs;

namespace Transcripted.bullets
{
	public class Missile : BaseBullet<Missile>, INodeListable<Missile>
	{
		//--------------------------------
		//	PUB - INodeListable
		//--------------------------------

		public override Missile prev { get; set; }
  		public override Missile next { get; set; }
		public override TList<Missile> parentList { get; set; }
		
		
		//--------------------------------
		//	PUB - Missile
		//--------------------------------
		
		public GameObject trailGO;
		public TrailRenderer trailRenderer;
		
		
		public Missile()
		{
			// Each Missile creates its trail object once here; init and clear only toggle it, so
			// reusing a pooled instance creates no new trail.
			trailGO = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/MissileTrailer") as GameObject) as GameObject;
			trailRenderer = trailGO.GetComponent<TrailRenderer>();
			trailRenderer.time = 1f;
			trailRenderer.startWidth = 3f;
			trailRenderer.endWidth = 0.2f;
			
			// Parenting to the clip's game object makes the trail follow the bullet.
			trailGO.transform.parent = clip.go.transform;
		}
		
		
		//--------------------------------
		//	PRIV
		//--------------------------------

		private float _radialSpeed;
		private float _initAngle;
		private float _currentAngle;
		private bool _target1Flag;
		private float _target1treshold;
		private bool _target2Flag;
		
		private float _cosUpdate;
		private float _sinUpdate;
		private float _velocityFactor;
		
		
		
		public virtual void init(CollideType p_collideWith, float p_shooterX, float p_shooterY, float p_dx, float p_dy, string p_animation,
			float p_velocity = 10f, Damage[] p_damage = null, int p_collideRadius = 2, float p_radialSpeed = 0.02f
			)
		{
			collideWith = p_collideWith;
			_radialSpeed = p_radialSpeed;
			
			if(p_animation.Length == 0)
			{
				clip.init("bullets_plasma_blue1");
			} else {
				clip.init(p_animation);
			}
			
			// Random.value lies in [0,1], so the offset falls in [-0.3π, 0.3π] radians; a positive
			// offset reverses the turn so that, with a positive p_radialSpeed, the first turn is
			// toward the aimed direction.
			_initAngle = (UnityEngine.Random.value*2 - 1)*Mathf.PI*0.3f;
			if(_initAngle > 0f) _radialSpeed = -_radialSpeed;
			_currentAngle = _initAngle;
			// The first reversal happens once the angle has swung past the aim to three quarters
			// of the start offset on the other side; e.g. start 0.6 with speed -0.02 goes below
			// -0.45 after 53 updates.
			_target1treshold = -_initAngle*0.75f;
			
			float sin = Mathf.Sin(_initAngle);
			float cos = Mathf.Cos(_initAngle);
			_target1Flag = false;
			_target2Flag = false;
			
			// Rotates (p_dx, p_dy) by the offset angle; the direction must be non-zero because
			// normUV below divides by its length.
			float ux = p_dx*cos - p_dy*sin;
			float uy = p_dx*sin + p_dy*cos;
			
			_velocityFactor = 1.3f;
			
			// The cast to int and the division by the int 100 are integer operations, so the
			// sprite rotation is the negated heading truncated to whole degrees, e.g. 45.67°
			// becomes -45.
			clip.rotation = (float)(-(int)(100.0 * (180.0 * Math.Atan2(uy, ux) / Math.PI)) / 100);
			
			velocity = p_velocity;

			damage = p_damage;
			collideRadius = p_collideRadius;
			collidable = true;
			
			float normUV = (float)Math.Sqrt(ux*ux + uy*uy);
			vx = velocity*ux/normUV;
			vy = velocity*uy/normUV;

			setPosition(p_shooterX, p_shooterY);
			
			clip.go.SetActive(true);
			clip.go.GetComponent<Renderer>().enabled = true;
			
			trailGO.SetActive(true);
			trailGO.GetComponent<Renderer>().enabled = true;
			
			// Cached so update turns the velocity without trig calls; it must be recomputed
			// whenever _radialSpeed changes, as update does at both thresholds.
			_cosUpdate = Mathf.Cos(_radialSpeed);
			_sinUpdate = Mathf.Sin(_radialSpeed);
		}

		
		public override void update()
		{
			base.update();
			_currentAngle += _radialSpeed;
			
			float prevVx = vx;
			vx = prevVx*_cosUpdate - vy*_sinUpdate;
			vy = prevVx*_sinUpdate + vy*_cosUpdate;
			
			// Before the first reversal the factor drops 8% per update from 1.3 until it is at or
			// below 0.3 (18 updates at most); afterwards it grows 10% per update until it is at
			// least 1, ending anywhere up to 1.1.
			if(!_target1Flag)
			{
				if(_velocityFactor > 0.3f) _velocityFactor *= 0.92f;
			} else {
				if(_velocityFactor < 1f) _velocityFactor *= 1.1f;
			}
			
			if(!_target1Flag && (_radialSpeed < 0f && _currentAngle < _target1treshold || _radialSpeed > 0f && _currentAngle > _target1treshold))
			{
				_target1Flag = true;
				_radialSpeed = -_radialSpeed;
				_cosUpdate = Mathf.Cos(_radialSpeed);
				_sinUpdate = Mathf.Sin(_radialSpeed);
			} else if(_target1Flag && !_target2Flag && (_radialSpeed < 0f && _currentAngle < 0f || _radialSpeed > 0f && _currentAngle > 0f)) {
				_target2Flag = true;
				_radialSpeed = 0f;
				_cosUpdate = Mathf.Cos(_radialSpeed);
				_sinUpdate = Mathf.Sin(_radialSpeed);
			}
			
			// Keeps the sprite aligned with the turned velocity, using the same negated sign as
			// init.
			clip.rotation -= (float)(180f*_radialSpeed/Mathf.PI);
			setPosition(x + vx*_velocityFactor, y + vy*_velocityFactor);
		}
		
		
		public override void explode()
		{
			FX fx = Main.ROOT.levelManager.fxPool.create();
			fx.init("FX_blueimpact", x, y, 0f, 0f, 0f, 1.0f);
			
			Main.ROOT.levelManager.fxOneFramePool.create().init("flares_lightGreen", x, y, 3, 5, 10, 0f, 0f, 0f, 0f, 0.1f, 3f, 6f, 0f, 0f, 1f, 0f);
			
			Main.ROOT.soundManager.playMissileBoom();
			fx.z = Main.fxAdditiveDepth;
		}
		
		
		public override void clear()
		{
			base.clear();
			
			clip.go.SetActive(false);
			
			trailGO.SetActive(false);
			trailGO.GetComponent<Renderer>().enabled = false;
		}
		
		
		public override void destroy()
		{
			// Removes the trail component and the clip for good, unlike clear, which only hides
			// them for reuse.
			UnityEngine.Object.Destroy(trailRenderer);
			clip.trueDestroy();
			
			trailRenderer = null;
		}
	}
}
