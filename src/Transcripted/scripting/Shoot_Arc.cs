/*
 * Fires a volley of plasma bullets from an opponent ship, fanned across an arc aimed at where the
 * avatar was when the volley started. The constructor merges the caller's ignore entities with the
 * level's bulletsIgnoreList at that moment and sorts them into ships and prefabs. Each Do call
 * either fires one bullet, waits out the frame interval, hands control to an out-of-range action,
 * or ends the action. init must run before each new volley to reset the shot count, the frame
 * count and the locked target.
 */
using System;
using System.Collections.Generic;
using ZentaLix.Display;
using Transcripted.bullets;
using ZentaLix.DataS;
using Transcripted.fxs;
using Transcripted.levels;
using Transcripted.ships;
using Transcripted.scripting;
using UnityEngine;
using Transcripted.config;

namespace Transcripted.scripting
{
	public class Shoot_Arc : Action<OpponentShip>
	{
		private bulletConfSet plasma;
		private int numShoot;
		private int shootCount;
		private int shootFrameInterval;
		private int frameCount;
		private float spreadAngle;
		private int range;
		/// <summary>
		/// Action run instead of shooting while the avatar is out of range or the shooter is not
		/// visible.
		/// </summary>
		private Action<OpponentShip> actionOOR;
		
		private bool hasTarget;
		private float targetX;
		private float targetY;
		
		/// <summary>
		/// Both lists stay null when there is nothing to ignore; entities that are neither a
		/// BaseShip nor a PrefabEntity are dropped.
		/// </summary>
		private List<BaseShip> _ignoredships;
		private List<PrefabEntity> _ignoredPrefabs;
		
		
		public Shoot_Arc(bulletConfSet p_plasma, int p_numShoot, float p_spreadAngle = 50, int p_shootFrameInterval = 0, int p_range = -1, Action<OpponentShip> p_actionOOR = null, List<BaseEntity> p_ignoredEntities = null)
			:base("ARC_SHOOT")
		{
			this.plasma = p_plasma;
			this.numShoot = p_numShoot;
			this.shootCount = 0;
			this.shootFrameInterval = p_shootFrameInterval;
			this.frameCount = 0;
			this.spreadAngle = p_spreadAngle;
			// Passing -1 selects the 750-unit default range.
			this.range = p_range == -1 ? 750 : p_range;
			
			if (p_ignoredEntities != null)
			{
				this._ignoredships = new List<BaseShip>();
				this._ignoredPrefabs = new List<PrefabEntity>();
				
				foreach (BaseEntity e in p_ignoredEntities)
				{
					if(e is BaseShip)
						this._ignoredships.Add(e as BaseShip);
					else if(e is PrefabEntity)
						this._ignoredPrefabs.Add(e as PrefabEntity);
				}
			}
			
			if (Main.ROOT.levelManager.bulletsIgnoreList != null)
			{
				if (this._ignoredships == null)
					this._ignoredships = new List<BaseShip>();
				
				if (this._ignoredPrefabs == null)
					this._ignoredPrefabs = new List<PrefabEntity>();
				
				foreach (BaseEntity e in Main.ROOT.levelManager.bulletsIgnoreList)
				{
					if(e is BaseShip)
						this._ignoredships.Add(e as BaseShip);
					else if(e is PrefabEntity)
						this._ignoredPrefabs.Add(e as PrefabEntity);
				}
			}
			
			this.actionOOR = p_actionOOR;
		}
		
		public override void Do (OpponentShip p_opponent)
		{
			// If the opponent is not always hostile and the avatar does not collide as AVATAR, the
			// action ends without firing.
			if (p_opponent.alwaysHostile || ( Main.ROOT.avatar.collideTypes & CollideType.AVATAR) != 0)
			{
				base.Do(p_opponent);
				
				// Compares squared distances to avoid a square root: with a range of 750, the
				// avatar must be less than 562500 squared units away.
				if (p_opponent.clip.go.renderer.isVisible &&
					this.range*this.range > (Main.ROOT.avatar.x - p_opponent.x)*(Main.ROOT.avatar.x - p_opponent.x) +
					(Main.ROOT.avatar.y - p_opponent.y)*(Main.ROOT.avatar.y - p_opponent.y))
				{
					if(this.frameCount == 0)
					{
						// The target is locked on the first shot, so the rest of the volley aims
						// at that point and not at the moving avatar.
						if (!this.hasTarget) {
							this.targetX = Main.ROOT.avatar.x;
							this.targetY = Main.ROOT.avatar.y;
							this.hasTarget = true;
						}
						
						float dx = this.targetX - p_opponent.x;
						float dy = this.targetY - p_opponent.y;
						float boutheta = (float) Math.Atan2(dy, dx);
						// The bullets step from -spread/2 by spread/numShoot each time, so the
						// last one stops one step short of +spread/2. With a spread of 1 and 4
						// shots, the offsets are -0.5, -0.25, 0 and 0.25.
						float theta = boutheta - this.spreadAngle/2 + this.shootCount*this.spreadAngle/this.numShoot;
						dx = (float)Math.Cos(theta);
						dy = (float)Math.Sin(theta);
						
						Pool<Plasma> pool = Main.ROOT.levelManager.opponentPlasmaPool;
						Plasma pl = pool.create();
						
						// Toxin bullets get a splash effect. Other bullets get a muzzle flash
						// turned to the firing angle, converted from radians to degrees with its
						// sign flipped.
						if (plasma.TOXIN_DMG != 0)
						{
							FX_Sticky fxs = Main.ROOT.levelManager.fxStickyPool.create();
							fxs.init("FX_splashblob", p_opponent, 0, 0);
							fxs.z = p_opponent.clip.z - 0.01f;
						}
						else
						{
							FX_Sticky fxs = Main.ROOT.levelManager.fxStickyPool.create();
							fxs.init("bullets_plasma_red_muzzle", p_opponent, 0, 0);
							fxs.rotation = - theta / (float)Math.PI * 180;
							fxs.scaleX = 1.25f;
							fxs.scaleY = 1.25f;
							fxs.z = p_opponent.clip.z - 0.01f;
						}
						
						pl.init(p_opponent.bulletCollideWith, p_opponent.x, p_opponent.y, dx, dy, plasma.bulletSkin, plasma.velocity, plasma.damages, plasma.collideRadius, plasma.fxImpactId);
							
						// Empty lists are not assigned, so the bullet keeps its own ignore
						// settings.
						if (this._ignoredPrefabs != null && this._ignoredPrefabs.Count > 0)
							pl.ignoredPrefabs = this._ignoredPrefabs;
						
						if (this._ignoredships != null && this._ignoredships.Count > 0)
							pl.ignoredShips = this._ignoredships;
						
						// The action ends after numShoot bullets.
						if( numShoot <= ++this.shootCount )
						{
							done = true;
						}
						
						// A frame interval of 0 means one bullet on every Do call; an interval of
						// N leaves N calls between shots.
						frameCount = this.shootFrameInterval;
					}
					else if(frameCount > 0)
					{
						frameCount--;
					}
				}
				else
				{
					// Losing sight of the avatar or its range partway through ends the volley
					// early, unless an out-of-range action is given. In that case it runs until
					// that action finishes.
					if(this.actionOOR == null)
					{
						done = true;
					}
					else
					{
						actionOOR.Do(p_opponent);
						if(actionOOR.isDone)
						{
							done = true;
						}
					}
				}
			}
			else
			{
				done = true;
			}
		}
		
		public override void init ()
		{
			base.init ();
			if(actionOOR != null)
				actionOOR.init();
			this.shootCount = 0;
			this.frameCount = 0;
			this.hasTarget = false;
		}
	}
}
