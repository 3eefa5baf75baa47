/*
 * Steers an opponent toward an active DNA ball of one colour inside the level circle. On arrival
 * it destroys the opponent and pops a projectile of that colour at the ball. Do rechecks the
 * current target on every call, discarding it if it has left the level circle or lies inside an
 * obstacle collider, and calls selectDNATarget when a new one is needed. Steering needs line of
 * sight. When sight is blocked, an optional fallback action runs until it reports done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Transcripted.ships;
using Transcripted.puzzle;
using Transcripted.levels;

namespace Transcripted.scripting
{
	public class MoveToCube : BaseMove<OpponentShip>
	{
		private DNA_Color _targetColor;
		private DNA_Puzzle _targetDNA;
		private float _speedMultiplier = 1.0f;
		protected bool _isNoLOSActionActive;
		protected Action<OpponentShip> _noLOSAction;

		/// <summary>
		/// Distance in units at which the opponent counts as arrived.
		/// </summary>
		private static int STOP_THRESHOLD = 20;
		
		public MoveToCube(DNA_Color p_targetColor, float p_speedMultiplier = 1.0f, Action<OpponentShip> p_noLOSAction = null) : base("MOVE_TO_CUBE")
		{
			_targetColor = p_targetColor;
			_speedMultiplier = p_speedMultiplier;
			_noLOSAction = p_noLOSAction;
			_isNoLOSActionActive = false;
		}
		
		public override void init()
		{
			base.init();
		}
		
		/// <summary>
		/// Walks the ball linked list from its head, keeping balls of the target colour that are
		/// closer than levelRadius - 20 to the level centre, then picks one at random. The 0.9999
		/// factor keeps the index below the count. With no match, the previous target is left as it
		/// was.
		/// </summary>
		private void selectDNATarget()
		{
			List<DNA_Puzzle> dnaTargets = new List<DNA_Puzzle>();
			DNA_Puzzle dna = Main.ROOT.levelManager.billePool.head;
			LevelRound levelManager = (LevelRound)(Main.ROOT.levelManager);
			
			while (dna != null) {
				float distanceSquared = (dna.x - levelManager.levelCenter.x) * (dna.x - levelManager.levelCenter.x) 
					+ (dna.y - levelManager.levelCenter.y) * (dna.y - levelManager.levelCenter.y) ; 
				if (dna.couleur == this._targetColor && distanceSquared < ((levelManager.levelRadius - 20.0f) * (levelManager.levelRadius - 20.0f)) )
				{
					dnaTargets.Add(dna);
				}
				
				dna = dna.next; 
			}
			
			int numDNAs = dnaTargets.Count;
			if (numDNAs >= 1) 
			{
				int target = (int)((UnityEngine.Random.value * 0.9999f) * numDNAs) ;	
				
				this._targetDNA = dnaTargets[target];	
			}
		}
		
		public override void Do(OpponentShip p_opponent)
		{
			// Drops the target once it sits outside the level circle shrunk by 20.
			if (_targetDNA != null)
			{
				LevelRound levelManager = (LevelRound)(Main.ROOT.levelManager);
				float distanceSquaredToCenter = (this._targetDNA.x - levelManager.levelCenter.x) * (this._targetDNA.x - levelManager.levelCenter.x) 
					+ (this._targetDNA.y - levelManager.levelCenter.y) * (this._targetDNA.y - levelManager.levelCenter.y) ;
				if (distanceSquaredToCenter > ((levelManager.levelRadius - 20.0f) * (levelManager.levelRadius - 20.0f)))
				{
					this._targetDNA = null;	
				}
			}
			
			if (_targetDNA != null)
			{
				// Drops the target if it lies inside any obstacle's round collider, whose centre
				// is the obstacle position plus the collider offset. The inner break only leaves
				// the collider loop, so the outer check ends the obstacle loop too.
				foreach (Obstacle obstacle in Main.ROOT.levelManager.obstacles)
				{
					foreach (RoundCollider roundCollider in obstacle.roundColliders)
					{
						float ux, uy;
						ux = obstacle.x + roundCollider.decal.x;
						uy = obstacle.y + roundCollider.decal.y;
						float r = (this._targetDNA.x - ux) * (this._targetDNA.x - ux) 
						+ (this._targetDNA.y - uy) * (this._targetDNA.y - uy) ;
						
						if (r <  (roundCollider.radius * roundCollider.radius))
						{
							this._targetDNA = null;
							break;
						}
					}
					
					if (this._targetDNA == null)
					{
						break;
					}
				}
			}
			
			// A newly picked target is first used on the next call; this call does not move the
			// opponent.
			if (_targetDNA == null || !_targetDNA.isActive)
			{
				this.selectDNATarget();
			}
			else
			{
				if (this._isNoLOSActionActive)
				{
					_noLOSAction.Do(p_opponent);
					if (_noLOSAction.isDone)
					{
						this._isNoLOSActionActive = false;
					}
				}
				else
				{
					// With line of sight, each call adds acceleration × multiplier along the unit
					// vector toward the target. Example: tx = 30 and ty = 40 give dist 50, so
					// acceleration 0.5 with multiplier 1 adds 0.3 to vx and 0.4 to vy.
					base.Do(p_opponent);

					bool losFound = computeLOS( p_opponent, new Vector2(this._targetDNA.x, this._targetDNA.y), 0 );
					
					if (losFound)
					{
						float tx = this._targetDNA.x - p_opponent.x;
						float ty = this._targetDNA.y - p_opponent.y;
						float dist = (float)Math.Sqrt(tx * tx + ty * ty);
						// On arrival the opponent is exploded, set to 0 HP and flagged for
						// removal. A projectile of the target colour is popped at the ball with a
						// tiny velocity, and the action is marked done.
						if (dist < STOP_THRESHOLD)
						{
							p_opponent.postUpdateRemoval = true;
							p_opponent.explode();
							p_opponent.HP = 0;
							Main.ROOT.levelManager.popProjectileAt(_targetColor, this._targetDNA.x, this._targetDNA.y, 0.01f, 0.01f);
							
							this.done = true;
							return;
						}
						float tvx = ((p_opponent.acceleration * tx) / dist) * _speedMultiplier;
						float tvy = ((p_opponent.acceleration * ty) / dist) * _speedMultiplier;
					
						
						p_opponent.vx += tvx;
						p_opponent.vy += tvy;
					}
					else
					{
						// When line of sight is blocked, the fallback action runs if one was
						// given; with the null default the chaser keeps only the base move.
						if (_noLOSAction != null)
						{
							_noLOSAction.init();
							_noLOSAction.Do(p_opponent);
							this._isNoLOSActionActive = true;
						}
					}
				}
			}
		}
	}
}
