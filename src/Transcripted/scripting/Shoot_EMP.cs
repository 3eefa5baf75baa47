/*
 * Charges and fires an EMP burst from a crystal opponent over a fixed frame timeline that init
 * sets up, with a counter that starts at 120 and drops by one per Do call. On frames 119 to 31 the
 * light fades in, and on 30 to 1 it flickers while the scale pulses. Sparks drift toward the
 * crystal throughout the charge. At 0 the splash EMP is spawned and the visuals reset, and the
 * action reports done at -30, after 150 calls.
 */
using System;
using UnityEngine;

using ZentaLix.Display;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.fxs;
using Transcripted.ships;
using Transcripted.weapons;

namespace Transcripted.scripting
{
	public class Shoot_EMP : Action<OpponentShip>
	{
		private int chargeDuration;

		public Shoot_EMP() : base("SHOOT_EMP")
		{
		}

		public override void init()
		{
			base.init();

			chargeDuration = 120;
		}

		public override void Do(OpponentShip p_opponent)
		{
			chargeDuration--;
			var crystal = p_opponent as Crystal;
			if (chargeDuration > 0)
			{
				if(chargeDuration > 30)
				{
					// Alpha is 0 at 90 and about 0.66 at 31; above 90 it is below zero.
					crystal.lightClip.alpha = 1 - chargeDuration / 90f;
				}
				else
				{
					crystal.lightClip.alpha = UnityEngine.Random.value * 1 + 0.2f;
					float scale = UnityEngine.Random.value * 0.2f + 0.9f;
					crystal.clip.setScale(scale);
					crystal.lightClip.setScale(scale);
				}

				for (int i=0;i<3;i++)
				{
					// chargeDuration/4 is integer division, so a spark appears when the random
					// value passes about 3/4. At 119 the added part is 29 and the random part must
					// exceed 90, about a 24% chance per try.
					if(UnityEngine.Random.value * chargeDuration + chargeDuration/4 > chargeDuration)
					{
						float angle = UnityEngine.Random.value * (float)Math.PI * 2;
						float radius = (UnityEngine.Random.value * 0.5f + 0.5f) * 100;
						FX fx = Main.ROOT.levelManager.fxPool.create();
						// Sparks start 50 to 100 units out at a random angle, with velocity
						// pointing back at the crystal.
						fx.init("FX_WhiteSpark", p_opponent.x + radius * (float)Math.Cos(angle), p_opponent.y + radius * (float)Math.Sin(angle), -radius * (float)Math.Cos(angle), -radius * (float)Math.Sin(angle), 3, 0.99f);
						fx.color = WeaponConfig.SPLASH_EMP_CRYSTAL.tint;
						fx.alpha = 0.4f;
					}
				}
			}
			if (chargeDuration == 0)
			{
				crystal.lightClip.alpha = 0;

				// Gameplay bullet
				SplashEMP bullet = Main.ROOT.levelManager.SplashEMPPool.create();
				// The EMP's tint, collision type, damage, radius, duration and radius growth all
				// come from the crystal EMP weapon config.
				bullet.init(WeaponConfig.SPLASH_EMP_CRYSTAL.tint, WeaponConfig.SPLASH_EMP_CRYSTAL.collideType, p_opponent.x, p_opponent.y, WeaponConfig.SPLASH_EMP_CRYSTAL.damages, WeaponConfig.SPLASH_EMP_CRYSTAL.collideRadius, WeaponConfig.SPLASH_EMP_CRYSTAL.duration, WeaponConfig.SPLASH_EMP_CRYSTAL.collideRadiusGrowth, "crystal");
				Main.ROOT.soundManager.playHostileEMP();
				crystal.clip.setScale(1);
				crystal.lightClip.setScale(1);
			}

			if (chargeDuration == -30)
			{
				done = true;
			}
		}
	}
}
