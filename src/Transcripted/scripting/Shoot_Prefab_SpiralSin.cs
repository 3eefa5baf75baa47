/*
 * Fires evenly spaced rings of plasma bullets from a prefab entity over a fixed number of frames.
 * The rings turn back and forth along a sine wave. Each Do call counts one frame and fires a ring
 * on every shootFrameInterval-th frame, from frame 0 to frame duration. The action is done once
 * the count passes duration. init resets the count and the angle, so the pattern can be run again.
 */
using System;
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
	public class Shoot_Prefab_SpiralSin : Action<PrefabEntity>
	{
		
		private bulletConfSet plasma;
		private int duration;
		private int durationCount;
		private int shootFrameInterval;
		private int armsNum;
		private float startAngle;
		private float currentAngle;
		private float speedAngle;
		private float angleAmp;
		
		private Action<PrefabEntity> actionOOR;
		
		/// <summary>
		/// p_shootFrameInterval must not be 0, because Do takes the frame count modulo it. Angles
		/// are in radians.
		/// </summary>
		public Shoot_Prefab_SpiralSin(bulletConfSet p_plasma, int p_duration, int p_shootFrameInterval = 20, int p_armsNum = 6, float p_startAngle = 0, float p_angleAmp = 1.57f, float p_speedAngle = 0.01f)
			:base("SHOOT_PREFAB_SPIRAL_SIN")
		{
			this.plasma = p_plasma;
			this.durationCount = 0;
			this.duration = p_duration;
			this.shootFrameInterval = p_shootFrameInterval;
			this.armsNum = p_armsNum;
			this.angleAmp = p_angleAmp;
			this.speedAngle = p_speedAngle;
			
			this.startAngle = p_startAngle;
			this.currentAngle = this.startAngle;
		}
		
		public override void init ()
		{
			base.init ();
			this.durationCount = 0;
			this.currentAngle = this.startAngle;
		}
		
		public override void Do (PrefabEntity p_opponent)
		{
			base.Do(p_opponent);
			
			// Frames 0 to duration can fire, so a duration of 100 with an interval of 20 fires 6
			// rings.
			if (this.durationCount > this.duration)
			{
				this.done = true;
			}
			else
			{	
				if ( this.durationCount % this.shootFrameInterval == 0) {
					// make shoot !
					for (int i = 0; i < this.armsNum; i ++) {
						// Arms are spaced 2π/armsNum apart, which is 60° for the default 6. The
						// sine is negated so that the angle counts the other way in y.
						float dx = (float)Math.Cos (this.currentAngle + i * (float)Math.PI*2 / this.armsNum);
						float dy = - (float)Math.Sin (this.currentAngle + i * (float)Math.PI*2 / this.armsNum);
						
						Pool<Plasma> pool = Main.ROOT.levelManager.opponentPlasmaPool;
						Plasma pl = pool.create ();
						pl.init(p_opponent.bulletCollideWith, p_opponent.x, p_opponent.y, dx, dy, plasma.bulletSkin, plasma.velocity, plasma.damages, plasma.collideRadius, plasma.fxImpactId);
					}
					
					FX_Sticky fxs = Main.ROOT.levelManager.fxStickyPool.create();
					fxs.init("FX_redimpactQuick", p_opponent, 0, 0);
					fxs.z = Main.fxAdditiveDepth;
				}
			}
			
			this.durationCount ++;
			// The angle swings by ±angleAmp around startAngle. With the defaults, a full cycle
			// takes 2π/0.01, about 628 frames.
			this.currentAngle = this.startAngle + this.angleAmp * (float)Math.Sin (this.durationCount*this.speedAngle);
		}
	}
}
