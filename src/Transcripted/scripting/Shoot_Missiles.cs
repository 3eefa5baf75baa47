/*
 * An opponent action that fires a burst of missiles at the avatar. It fires only while the
 * opponent is visible and the avatar is within range. Every shot in a burst aims at the point
 * where the avatar stood at the first shot, and shots are spaced by a frame interval. The burst
 * ends after the set count, when the opponent is not hostile, or when the avatar is out of range.
 * In that last case it first runs the optional out-of-range action until that action finishes.
 * Ignore lists from the caller and from the level are merged at construction and handed to each
 * missile.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using ZentaLix.DataS;
using ZentaLix.Display;

using Transcripted.bullets;
using Transcripted.config;
using Transcripted.fxs;
using Transcripted.scripting;
using Transcripted.ships;

namespace Transcripted.scripting
{
	public class Shoot_Missiles : Action<OpponentShip>
	{
		private bulletConfSet plasma;
		private int numShoot;
		private int shootCount;
		private int shootFrameInterval;
		private int frameCount;
		private int range;
		private Action<OpponentShip> actionOOR;
		private List<BaseShip> _ignoredships;
		private List<PrefabEntity> _ignoredPrefabs;
		
		
		private bool hasTarget;
		private float targetX;
		private float targetY;
		
		
		/// <summary>
		/// A range of -1 means the default of 750. Ignored entities that are neither BaseShip nor
		/// PrefabEntity are dropped. The level's bulletsIgnoreList is copied here once, so entries
		/// added to it later never reach this action's missiles.
		/// </summary>
		public Shoot_Missiles(bulletConfSet p_plasma, int p_numShoot, int p_shootFrameInterval = 0, int p_range = -1, Action<OpponentShip> p_actionOOR = null, List<BaseEntity> p_ignoredEntities = null) : base("ARC_SHOOT")
		{
			plasma = p_plasma;
			numShoot = p_numShoot;
			shootCount = 0;
			shootFrameInterval = p_shootFrameInterval;
			frameCount = 0;
			range = (p_range == -1) ? 750 : p_range;
			
			if (p_ignoredEntities != null)
			{
				_ignoredships = new List<BaseShip>();
				_ignoredPrefabs = new List<PrefabEntity>();
				
				foreach (BaseEntity ignoredEntity in p_ignoredEntities)
				{
					if (ignoredEntity is BaseShip)
					{
						_ignoredships.Add(ignoredEntity as BaseShip);
					}
					else if (ignoredEntity is PrefabEntity)
					{
						_ignoredPrefabs.Add(ignoredEntity as PrefabEntity); 
					}
				}
			}
			
			if (Main.ROOT.levelManager.bulletsIgnoreList != null)
			{
				if (_ignoredships == null)
				{
					_ignoredships = new List<BaseShip>();
				}
				if (_ignoredPrefabs == null)
				{
					_ignoredPrefabs = new List<PrefabEntity>();
				}
				
				foreach (BaseEntity ignoredEntity in Main.ROOT.levelManager.bulletsIgnoreList)
				{
					if (ignoredEntity is BaseShip)
					{
						_ignoredships.Add(ignoredEntity as BaseShip);
					}
					else if (ignoredEntity is PrefabEntity)
					{
						_ignoredPrefabs.Add(ignoredEntity as PrefabEntity); 
					}
				}
			}
			
			actionOOR = p_actionOOR;
		}
		
		public override void Do(OpponentShip p_opponent)
		{
			// When the opponent is not always hostile and the avatar's collideTypes lack AVATAR,
			// the action ends at once without firing.
			if ((p_opponent.alwaysHostile) || (Main.ROOT.avatar.collideTypes & CollideType.AVATAR) > 0)
			{
				base.Do(p_opponent);
				
				// Squared distances avoid a square root. With range 750 the limit is 562500, so an
				// avatar 600 right and 500 down (360000 + 250000 = 610000) counts as out of range.
				if(p_opponent.clip.go.renderer.isVisible
				&& range * range >(Main.ROOT.avatar.x - p_opponent.x) * (Main.ROOT.avatar.x - p_opponent.x)
					+ (Main.ROOT.avatar.y - p_opponent.y) * (Main.ROOT.avatar.y - p_opponent.y))
				{
					// frameCount 0 means a shot is due. After each shot it is reset to
					// shootFrameInterval and counts down once per call. With interval 3, shots go
					// out on calls 1, 5 and 9; with interval 0, one fires every call.
					if (frameCount == 0)
					{
						// The target is fixed until init, so later shots do not track the avatar's
						// movement.
						if (!hasTarget)
						{
							targetX = Main.ROOT.avatar.x;
							targetY = Main.ROOT.avatar.y;
							hasTarget = true;
						}
						
						float vx = targetX - p_opponent.x;
						float vy = targetY - p_opponent.y;
						float rotate = (float)Math.Atan2(vy, vx);
						
						FX_Sticky fxSticky = Main.ROOT.levelManager.fxStickyPool.create();
						fxSticky.init("bullets_plasma_red_muzzle", p_opponent, 0, 0);
						// The atan2 angle in radians is converted to degrees and negated for the
						// muzzle flash.
						fxSticky.rotation = -rotate / Mathf.PI * 180;
						fxSticky.scaleX = 1.25f;
						fxSticky.scaleY = 1.25f;
						fxSticky.z = p_opponent.clip.z - 0.01f;
						
						Pool<MissileOpponent> bulletPool = Main.ROOT.levelManager.opponentMissilePool;
						MissileOpponent pm = bulletPool.create();
						// The unnormalized vector to the target is passed together with the plasma
						// config's skin, velocity, damage and collide radius.
						pm.init(p_opponent.bulletCollideWith, p_opponent.x, p_opponent.y, vx, vy, plasma.bulletSkin, plasma.velocity, plasma.damages, plasma.collideRadius, 0.02f);
						
						// Each missile receives references to the same lists, not copies.
						if (_ignoredPrefabs != null && _ignoredPrefabs.Count > 0)
						{
							pm.ignoredPrefabs = _ignoredPrefabs;
						}
						
						if (_ignoredships != null && _ignoredships.Count > 0)
						{
							pm.ignoredShips = _ignoredships;
						}
						
						// Pre-increment counts the shot just fired, so numShoot 3 marks the action
						// done right after the third missile.
						if (++shootCount >= numShoot)
						{
							done = true;
						}
						
						frameCount = shootFrameInterval;
					}
					else if (frameCount > 0)
					{
						frameCount--;
						
					}
				}
				else
				{
					if (actionOOR == null)
					{
						done = true;
					}
					else
					{
						actionOOR.Do(p_opponent);
						if (actionOOR.isDone)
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
		
		/// <summary>
		/// Resets the counters, clears the stored target and re-initialises the out-of-range
		/// action, so the same instance can run again.
		/// </summary>
		public override void init()
		{
			base.init();
			
			if (actionOOR != null)
			{
				actionOOR.init();
			}
			
			shootCount = 0;
			frameCount = 0;
			hasTarget = false;
		}
		
	}
}
