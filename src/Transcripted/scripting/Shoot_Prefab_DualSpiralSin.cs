/*
 * Fires mirrored spiral volleys of plasma from a prefab entity for duration+1 frames, then reports
 * done on the next call. Every shootFrameInterval frames it spawns armsNum evenly spaced bullets
 * plus their mirror images, and a sticky impact effect on the entity. The spiral's base angle
 * sways as a sine of the frame count around startAngle instead of turning steadily. init resets
 * the counter and the angle so the action can run again.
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
	public class Shoot_Prefab_DualSpiralSin : Action<PrefabEntity>
	{
		private bulletConfSet plasma;
		private int duration;
		private int durationCount;
		private int shootFrameInterval;
		private float startAngle;
		private float currentAngle;
		private float speedAngle;
		private float angleAmp;
		private int armsNum;
		private Action<PrefabEntity> actionOOR;

		public Shoot_Prefab_DualSpiralSin(bulletConfSet p_plasma, int p_duration, int p_shootFrameInterval = 20, int p_armsNum = 6, float p_startAngle = 0, float p_angleAmp = 1.57f, float p_speedAngle = 0.01f) : base("SHOOT_PREFAB_DUAL_SPIRAL_SIN")
		{
			plasma = p_plasma;
			durationCount = 0;
			duration = p_duration;
			shootFrameInterval = p_shootFrameInterval;
			armsNum = p_armsNum;
			angleAmp = p_angleAmp;
			speedAngle = p_speedAngle;
			startAngle = p_startAngle;
			currentAngle = startAngle;
		}

		public override void init()
		{
			base.init();
			durationCount = 0;
			currentAngle = startAngle;
		}

		public override void Do(PrefabEntity p_opponent)
		{
			base.Do(p_opponent);
			// With duration 100, frames 0 through 100 may fire, and done is set on the call where
			// the counter reaches 101.
			if (durationCount <= duration)
			{
				// With the default interval of 20, volleys fire on frames 0, 20, 40 and so on.
				if (durationCount % shootFrameInterval == 0)
				{
					for (int n = 0; n < armsNum; n++)
					{
						// Arms are 2π/armsNum apart, and each direction is (cos, -sin) of its
						// angle.
						float cosDir = (float)Math.Cos((double)(currentAngle + n * (float)Math.PI * 2f / armsNum));
						float sinDir = -(float)Math.Sin((double)(currentAngle + n * (float)Math.PI * 2f / armsNum));

						var poolBullet = Main.ROOT.levelManager.opponentPlasmaPool.create();
						poolBullet.init(p_opponent.bulletCollideWith, p_opponent.x, p_opponent.y, cosDir, sinDir, plasma.bulletSkin, plasma.velocity, plasma.damages, plasma.collideRadius, plasma.fxImpactId);
					
						// Negating the angle keeps the x part and flips the y part, so each pair
						// is mirrored across the horizontal axis. The default of 6 arms gives 12
						// bullets per volley.
						cosDir = (float)Math.Cos((double)(-currentAngle - n * (float)Math.PI * 2f / armsNum));
						sinDir = -(float)Math.Sin((double)(-currentAngle - n * (float)Math.PI * 2f / armsNum));

						poolBullet = Main.ROOT.levelManager.opponentPlasmaPool.create();
						poolBullet.init(p_opponent.bulletCollideWith, p_opponent.x, p_opponent.y, cosDir, sinDir, plasma.bulletSkin, plasma.velocity, plasma.damages, plasma.collideRadius, plasma.fxImpactId);
					}

					FX_Sticky fx = Main.ROOT.levelManager.fxStickyPool.create();
					fx.init("FX_redimpactQuick", p_opponent, 0, 0);
					fx.z = Main.fxAdditiveDepth;
				}
			}
			else
			{
				done = true;
			}

			durationCount++;

			// Worked out after the increment, so the next volley uses the new count. With the
			// defaults the angle swings ±1.57 rad over about 628 frames; at count 20 it is
			// 1.57·sin(0.2) ≈ 0.31 rad.
			currentAngle = startAngle + angleAmp * (float)Math.Sin((double)(durationCount * speedAngle));
		}
	}
}
