/*
 * Splash effects that hold a collision radius and damage for a limited number of update ticks.
 * BaseSplash keeps its position with y pointing down, grows its radius each tick and sets isOver
 * once its life runs out. SplashColdSpray adds a cold puff clip that drifts along a jittered spray
 * direction, slows down, spins, fades in and then out, and drops its damage near the end. Callers
 * run init, then update once per tick until isOver, then clear or destroy.
 */
using System;
using UnityEngine;
using ZentaLix.Display;
using ZentaLix.DataS;

namespace Transcripted.bullets
{
	/// <summary>
	/// T is the concrete subclass itself, so prev, next and parentList are typed to it for the
	/// TList chain.
	/// </summary>
	public class BaseSplash<T> where T: BaseSplash<T>, INodeListable<T>, new()
	{
		public GameObject go;
		public int collideRadius;
		public Damage[] damage;
		public CollideType collideWith;
		public bool isOver;
		public string origin;
		
		protected int _lifeCount;
		protected int _lifeDuration;
		protected int _collideGrowth;
		
		protected float _x;
		protected float _y;
		public float x { 
			get { return _x; }
		}
		public float y { 
			get { return _y; }
		}
		public void setPosition(float p_x, float p_y)
		{
			_x = p_x;
			_y = p_y;
			// The GameObject gets -p_y because _y grows downward while Unity's y axis grows
			// upward.
			go.transform.localPosition = new Vector2(p_x, -p_y);
		}
		
		protected Color _tint;
		protected float _angle;
		protected float _v;
		protected float _decelerationFactor;
		
		protected float _vx;
		protected float _vy;
		protected float _vr;
		
		public virtual T prev { get; set; }
		public virtual T next { get; set; }
		public virtual TList<T> parentList { get; set; }
		
		public BaseSplash() 
		{
			go = new GameObject();
		}
		
		public virtual void init(Color p_tint, CollideType p_collideWith, float p_x, float p_y, Damage[] p_damage = null, int p_collideRadius = 50, int p_lifeDuration = 1, int p_collideGrowth = 0, string p_origin = "opponent")
		{
			collideWith = p_collideWith;
			
			setPosition(p_x, p_y);
			
			damage = p_damage;
			collideRadius = p_collideRadius;
			origin = p_origin;

			_lifeCount = 0;
			_lifeDuration = p_lifeDuration;
			_collideGrowth = p_collideGrowth;

			isOver = false;
			
			_tint = p_tint;
		}
		
		public virtual void update()
		{
			// _lifeCount is compared before it is incremented, so with _lifeDuration 1 the checks
			// see 0 and 1 and only the third call sets isOver.
			collideRadius += _collideGrowth;
			if((_lifeCount++) > _lifeDuration)
			{
				isOver = true;
			}
		}
		
		/// <summary>
		/// Picks a speed in [p_minSpeed, p_maxSpeed) and splits it along _angle in radians, so
		/// _angle must be set before this call.
		/// </summary>
		public virtual void initSpeed(float p_minSpeed, float p_maxSpeed, float p_decelerationFactor = 0.95f)
		{
			_v = UnityEngine.Random.value * (p_maxSpeed - p_minSpeed) + p_minSpeed;
			_decelerationFactor = p_decelerationFactor;
			
			_vx = (float)UnityEngine.Mathf.Cos(_angle) * _v;
			_vy = (float)UnityEngine.Mathf.Sin(_angle) * _v;
		}
		
		public virtual void clear()
		{
		}
		
		public virtual void destroy()
		{
			UnityEngine.Object.Destroy(this.go);
		}
	}
	
	public class SplashColdSpray: BaseSplash<SplashColdSpray>, INodeListable<SplashColdSpray>
	{
		private const float systemSprayFlux = 1.0f;
		private const float systemSprayForce = 20.0f;
		private const float systemSpraySpread = 15.0f;
		
		private const float systemPuffTorque = 5.0f;
		private const float systemPuffScale = 0.9f;
		private const float systemPuffGrow = 0.02f;
		
		private float systemSprayAngle;
		public MovieClip clip;
		
		public SplashColdSpray()
		{
			clip = new MovieClip();
			clip.z = Main.fxAdditiveDepth;
			
		}
		
		public void init(Color p_tint, CollideType p_collideWith, float p_x, float p_y, float p_dx, float p_dy, Damage[] p_damage = null, int p_collideRadius = 25, int p_lifeDuration = 1, int p_collideGrowth = 0, string p_origin = "opponent", bool noMove = false)
		{
			base.init(p_tint, p_collideWith, p_x, p_y, p_damage, p_collideRadius, p_lifeDuration, p_collideGrowth, p_origin);
			
			// Converts the (p_dx, p_dy) direction to degrees in [0, 360); for example, (0, -1)
			// gives -90, which is stored as 270.
			systemSprayAngle = (float)UnityEngine.Mathf.Atan2(p_dy, p_dx) * 180.0f / (float)Math.PI;
			if(systemSprayAngle < 0)
			{
				systemSprayAngle += 360.0f;
			}
			
			// Jitters the angle up to 7.5 degrees to either side of the spray axis, so 270 gives
			// [262.5, 277.5), then wraps the result into [0, 360).
			var clipAngle = systemSprayAngle + UnityEngine.Random.value * systemSpraySpread - systemSpraySpread / 2.0f;
			
			if(clipAngle < 0)
			{
				clipAngle += 360.0f;
			}
			else
			{
				clipAngle %= 360.0f;
			}
			
			// Spin magnitude falls in [5/3, 5) per tick, and its sign depends on which side of the
			// axis the jitter landed.
			var puffTorque = (UnityEngine.Random.value * systemPuffTorque * 2 + systemPuffTorque) / 3f;
			
			_angle = clipAngle * (float)Math.PI / 180.0f;
			
			
			clip.init("MCE_FX_Cold");
			clip.rotation = UnityEngine.Random.value * 360;
			clip.x = p_x;
			clip.y = p_y;
			clip.setScale(systemPuffScale);
			clip.alpha = 0;
			
			if(!noMove)
			{
				initSpeed(10, systemSprayForce, 0.96f);
				_vr = puffTorque * (clipAngle > systemSprayAngle ? 1 : -1);
			}
			
			_lifeCount = 0;
		}
		
		public override void update()
		{
			base.update();
			
			_x += _vx;
			_y += _vy;
			
			
			_vx *= _decelerationFactor;
			_vy *= _decelerationFactor;
			
			clip.setPosition(_x, _y);
			clip.setScale(clip.scaleX + systemPuffGrow);
			
			clip.rotation += _vr;
			
			// _lifeCount already includes this tick's increment. With _lifeDuration 40, alpha
			// reaches 0.8 at tick 10, then loses 0.04 per tick, so damage is dropped near tick 25
			// and the splash ends near tick 30.
			var alphaSpeed = _lifeDuration / 4f;
			
			if(_lifeCount <= alphaSpeed)
			{
				clip.alpha = (0.8f) * _lifeCount / alphaSpeed;
			}
			else if(_lifeCount < _lifeDuration)
			{
				clip.alpha -= 0.04f;
				if(clip.alpha <= 0.2f)
				{
					if(damage != null)
					{
						damage = null;
					}
				}
				if(clip.alpha <= 0)
				{
					// Pinning _lifeCount at the end keeps any later call out of both fade
					// branches.
					_lifeCount = _lifeDuration;
					isOver = true;
				}
			}
		}
		
		public override void clear()
		{
			base.clear();
			clip.clear();
		}
		
		public override void destroy()
		{
			base.destroy();
			clip.trueDestroy();
		}
	}
}
