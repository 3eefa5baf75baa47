/*
 * Keeps an entity's health, per-type damage resistances, collision masks and a timed cold state.
 * Incoming damage goes through resolveDamages. It scales each damage by its resistance, adds the
 * death threat value when the hit is lethal, and subtracts the total through the HP setter, which
 * clamps the result and calls explode. Snare damage does not reduce HP directly; it enters the
 * cold state through cold. A subclass must call updateColdStatus once per frame to fade in the
 * frost clip, pop sparks, apply periodic cold damage and end the effect.
 */
using System;
using System.Collections.Generic;

using ZentaLix.Display;

using Transcripted.bullets;
using Transcripted.fxs;
using Transcripted.puzzle;

namespace Transcripted.ships
{
	public class BaseEntity
	{
		/// <summary>
		/// Cold ends on the 90th updateColdStatus call; with a tick every 30 calls, damage lands at
		/// counts 30 and 60 only, because count 90 takes the expiry branch.
		/// </summary>
		private const int _coldFrameDuration = 90;
		private const int _coldTickInterval = 30;

		/// <summary>
		/// updateColdStatus loops over this array while cold, so it must be set before an entity
		/// can be snared.
		/// </summary>
		public RoundCollider[] roundColliders;
		public bool stucked;

		/// <summary>
		/// Writing this field directly skips the clamping and the explode call done by the HP
		/// setter.
		/// </summary>
		protected float _HP;

		public float _maxHP;
		/// <summary>
		/// collideWith is the live mask; turnCollidableOn copies baseCollideWith back into it and
		/// turnCollidableOff sets it to NONE.
		/// </summary>
		public CollideType baseCollideWith;
		public CollideType collideWith;
		public CollideType collideTypes;
		public ViewType canSee;
		public ViewType visibility;
		public bool alwaysActive;
		public bool alwaysHostile;
		public bool alwaysCollidable;
		public bool invulnerable;
		public bool canDepop;
		public bool isDepop;
		public bool canRepop;
		public bool isCold;
		private int _coldFrameCount;
		protected MovieClip _frostClip;
		private float _coldDamagePerTick;
		private float _frostSparkPopChance;

		public int threatOnDeath;
		/// <summary>
		/// Each value is a resistance fraction applied as (1 - value); resolveDamages and cold
		/// index it without a lookup check, so every type they use needs an entry.
		/// </summary>
		protected Dictionary<DamageType, float> resis;

		////////////////////////////////////////////
		public virtual float x { get; set; }

		public virtual float y { get; set; }

		public virtual float z { get; set; }

		public virtual void setPosition(float p_x, float p_y)
		{
			x = p_x;
			y = p_y;
		}

		public virtual float HP {
			get {
				return _HP;
			}

			// Example with _maxHP 400: setting -20 stores 0 and calls explode, setting 500 stores
			// 400; explode runs on every write that ends at or below zero, including repeated
			// ones.
			set { 
				_HP = value;
				
				if (_HP <= 0) {
					_HP = 0;
					explode();
				}

				if (_HP > _maxHP) {
					_HP = _maxHP;
				}
				
			}
		}

		public virtual float maxHP {
			get {
				return _maxHP;
			}

			set { 
				_maxHP = value;
			}
		}

		////////////////////////////////////////////
		public virtual CollideType bulletCollideWith { get; set; }

		public virtual CollideType rayCollideWith { get; set; }

		public virtual CollideType splashCollideWith { get; set; }

		public BaseEntity()
		{
			canSee = ViewType.NORMAL;
			visibility = ViewType.NORMAL;
			// Both start at 1, so an entity reads as alive until a subclass sets real values.
			_HP = _maxHP = 1;
			threatOnDeath = 0;
			resis = new Dictionary<DamageType, float>();
			resis.Add(DamageType.BASE, 0);
			resis.Add(DamageType.BURNING, 0);
			resis.Add(DamageType.EMP, 0);
			resis.Add(DamageType.ENERGY, 0);
			resis.Add(DamageType.GHOST, 0);
			resis.Add(DamageType.SNARE, 0);
			resis.Add(DamageType.TOXIN, 0);
			_frostSparkPopChance = 0;
		}

		public virtual void interceptCube(DNA_Color dnaColor)
		{
			UnityEngine.Debug.Log(GetType() + " intercept DNA CUBE");
		}

		public virtual void update()
		{
			
		}

		public virtual void turnCollidableOn()
		{
			collideWith = baseCollideWith;
		}
		
		public virtual void turnCollidableOff()
		{
			collideWith = CollideType.NONE;
		}
		
		/// <summary>
		/// Each damage is truncated to int on its own: BASE 15 at resistance 0.5 adds 7, and
		/// BURNING ignores its first 5 points, so BURNING 12 at resistance 0 adds 7. GHOST and
		/// TOXIN match no case and add nothing. Returns true only when the total is positive, so a
		/// snare-only hit returns false.
		/// </summary>
		public virtual bool resolveDamages(Damage[] damages, float p_impactX, float p_impactY, bool onShield = false)
		{
			if (damages == null) {
				return false;
			}

			int total = 0;
			foreach(Damage dmg in damages)
			{
				switch (dmg.type) {
				case DamageType.BASE:
					total += (int)(dmg.value * (1 - resis[DamageType.BASE]));
					break;

				case DamageType.ENERGY:
					total += (int)(dmg.value * (1 - resis[DamageType.ENERGY]));
					break;

				case DamageType.EMP:
					total += (int)(dmg.value * (1 - resis[DamageType.EMP]));
					break;

				case DamageType.BURNING:
					if (dmg.value > 5) {
						total += (int)((dmg.value - 5) * (1 - resis[DamageType.BURNING]));
					}
					break;

				case DamageType.SNARE:
					cold(dmg.value);
					break;
				}
			}

			// Only the hit that takes HP from positive to zero or below adds the threat reward, so
			// further hits on a dead entity add none.
			if (HP > 0 && HP - total <= 0) {
				Main.ROOT.levelManager.threatManager.currentThreatValue += threatOnDeath;
			}

			HP -= total;

			if(total > 0) {
				return true;
			}
			return false;
		}

		protected virtual void onColdOn()
		{
		}

		protected virtual void onColdOff()
		{
			isCold = false;
		}

		/// <summary>
		/// Full snare resistance blocks the effect. The per-tick damage keeps the strongest value
		/// seen: 10 at resistance 0.25 gives 7.5. Snaring an entity that is already cold does not
		/// reset the frame count, so the duration is not extended.
		/// </summary>
		protected virtual void cold(int p_dmgValue)
		{
			if (p_dmgValue <= 0 || resis[DamageType.SNARE] == 1) {
				return;
			}

			_coldDamagePerTick = UnityEngine.Mathf.Max(_coldDamagePerTick, p_dmgValue * (1 - resis[DamageType.SNARE]));
			if (!isCold) {
				_coldFrameCount = 0;
				onColdOn();
			}
			isCold = true;
		}

		protected void updateColdStatus()
		{
			if (isCold) {
				emitColdFX();
				_coldFrameCount++;
				if(_coldFrameCount >= _coldFrameDuration) {
					_coldDamagePerTick = 0;
					_coldFrameCount = 0;
					onColdOff();
				}else{
					// Alpha rises by 0.2 per frame and caps at 1, so a clip starting at 0 is fully
					// shown after five frames.
					if (_frostClip != null && _frostClip.alpha < 1) {
						float n = _frostClip.alpha + 0.2f;
						if (n < 1) {
							_frostClip.alpha = n;
						}else{
							_frostClip.alpha = 1;
						}
					}
					// The pop chance grows by 0.01 each frame without a pop and returns to 0 after
					// one, which spaces the bursts out.
					if (UnityEngine.Random.value < _frostSparkPopChance) {
						_frostSparkPopChance = 0;
						FX_OneFrame fx;
						UnityEngine.Vector2 v;
						foreach(RoundCollider rc in roundColliders) {
							fx = Main.ROOT.levelManager.fxOneFramePool.create();
							// A random point in the collider's bounding square is clamped to its
							// radius, giving an offset inside the circle around the entity
							// position.
							v = UnityEngine.Vector2.ClampMagnitude(new UnityEngine.Vector2(UnityEngine.Random.value * rc.radius * 2 - rc.radius, UnityEngine.Random.value * rc.radius * 2 - rc.radius), rc.radius);
							fx.init("MCE_neuroLight", x + v.x, y + v.y, 2, 10, 20, 0, 0, 0, 0, 0.1f, UnityEngine.Random.value * 0.2f + 0.1f, 0.1f, 0, 0, 1, 0);
						}
					}else{
						_frostSparkPopChance += 0.01f;
					}
					// Runs on counts 30 and 60 only, because count 90 has already taken the expiry
					// branch.
					if (_coldFrameCount % _coldTickInterval == 0) {
						HP -= _coldDamagePerTick;
					}
				}
			}
		}

		private void emitColdFX()
		{
		}

		public virtual void explode()
		{

		}
		
		public virtual void destroy()
		{
			
		}
	}
}
