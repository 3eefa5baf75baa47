/*
 * Opponent action that, each time it runs, fires _numBullets plasma bullets in random directions
 * from the opponent. It fires only when the opponent may shoot, its clip is visible and the avatar
 * is within range. Every path marks the action done.
 */
using System;
using ZentaLix.Display;
using Transcripted.config;
using Transcripted.bullets;
using Transcripted.fxs;
using Transcripted.ships;
using UnityEngine;

namespace Transcripted.scripting{
	public class ScatterShot : Action<OpponentShip>
	{
		private int _numBullets;
		private int range;
		private bulletConfSet plasma;

		public ScatterShot(bulletConfSet p_plasma, int p_numBullets, int p_range = -1) : base("SCATTER_SHOT")
		{
				plasma = p_plasma;
				_numBullets = p_numBullets;
				// Passing -1 selects the default range of 750.
				range = p_range == -1 ? 750 : p_range;
		}

		public override void Do (OpponentShip p_opponent)
		{
			// Firing is allowed when the opponent is always hostile, or when the avatar's
			// collideWith currently includes bullets.
			if(p_opponent.alwaysHostile || (Main.ROOT.avatar.collideWith & CollideType.BULLET) == CollideType.BULLET)
			{
				base.Do(p_opponent);
				// Squared distances avoid a square root. With range 750 the limit is 562500, so an
				// avatar 300 across and 400 up (250000) is in range, and one 600 by 600 away
				// (720000) is not.
				if(p_opponent.clip.go.renderer.isVisible && range*range > (Main.ROOT.avatar.x-p_opponent.x)*(Main.ROOT.avatar.x-p_opponent.x)+(Main.ROOT.avatar.y-p_opponent.y)*(Main.ROOT.avatar.y-p_opponent.y))
				{
					FX fx = Main.ROOT.levelManager.fxPool.create();
					fx.init("FX_pickUp", p_opponent.x, p_opponent.y, 0.0f, 0.0f, 0.0f, 1.0f);
					fx.z = Main.fxAdditiveDepth;

					for (int i = 0; i < _numBullets; i++)
					{
						Plasma l_bullet = Main.ROOT.levelManager.opponentPlasmaPool.create();
						// Each direction component is drawn independently between -1 and 1. The
						// bullets take the opponent's bulletCollideWith mask and their skin,
						// speed, damage, radius and impact effect from plasma.
						l_bullet.init(p_opponent.bulletCollideWith,
						                 p_opponent.x,
						                 p_opponent.y,
						                 UnityEngine.Random.value*2-1, UnityEngine.Random.value*2-1,
						                 plasma.bulletSkin,
						                 plasma.velocity,
						                 plasma.damages,
						                 plasma.collideRadius,
						                 plasma.fxImpactId);
					}
					// done is set on every branch, so the action ends after one call whether or
					// not it fired.
					done = true;
				}
				else
					done = true;
				
			}
			else
				done = true;
		}
	}
}
