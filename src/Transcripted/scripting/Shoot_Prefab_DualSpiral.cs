/*
 * Fires two mirrored spiral patterns of pooled plasma from an entity. Each call advances a counter
 * and a base angle. On every shootFrameInterval-th call while the counter is within duration, it
 * fires armsNum evenly spaced shots plus their mirror images and adds a sticky impact effect. Once
 * the counter passes duration, the action marks itself done. Its init rewinds both counter and
 * angle so the action can be replayed.
 */
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.fxs;
using Transcripted.ships;
using UnityEngine;

namespace Transcripted.scripting {

	public class Shoot_Prefab_DualSpiral : Action<PrefabEntity> {


		private config.bulletConfSet plasma;
		private int duration;
		private int durationCount;
		private int shootFrameInterval;
		private float startAngle;
		private float currentAngle;
		private float speedAngle;
		private int armsNum;
		private Action<PrefabEntity> actionOOR;
		
		
		public Shoot_Prefab_DualSpiral(config.bulletConfSet p_plasma, int p_duration, int p_shootFrameInterval = 20, int p_armsNum = 6, float p_startAngle = 0, float p_speedAngle = 0.01f) : base("SHOOT_PREFAB_DUAL_SPIRAL") {
			this.plasma				= p_plasma;
			this.durationCount		= 0;
			this.duration			= p_duration;
			this.shootFrameInterval	= p_shootFrameInterval;
			this.armsNum			= p_armsNum;
			this.speedAngle			= p_speedAngle;
			this.startAngle			= p_startAngle;
			this.currentAngle		= this.startAngle;
			
		}
		
		override public void init() {
			base.init();
			this.durationCount		= 0;
			this.currentAngle		= this.startAngle;
		}

		
		override public void Do(PrefabEntity p_opponent) {
			
			
			base.Do(p_opponent);
			
			// The bound is inclusive: with duration 100, volleys may fire on counts 0 through 100,
			// and done is set on count 101.
			if (this.durationCount <= this.duration) {
				if (this.durationCount % this.shootFrameInterval == 0) {
					for (int p=0; p<this.armsNum; p++) {
						// Arms are spaced 2π/armsNum apart, so 6 arms give π/3 steps. The minus on
						// the sine below flips the y axis.
						double angle1 = currentAngle + p * Mathf.PI * 2 / this.armsNum;
						
						float vx1 = (float) System.Math.Cos(angle1);
						float vy1 = - (float) System.Math.Sin(angle1);
						
						var plasmaPool = Main.ROOT.levelManager.opponentPlasmaPool;

						Plasma plasma1 = plasmaPool.create();
						plasma1.init(p_opponent.bulletCollideWith, p_opponent.x, p_opponent.y, vx1, vy1, 
							plasma.bulletSkin,
							plasma.velocity,
							plasma.damages,
							plasma.collideRadius,
							plasma.fxImpactId
							);
						
					
						// The mirrored arm negates the angle, so it turns the opposite way as
						// currentAngle grows. At angle 0 the p=0 pair point the same direction.
						double angle2 = -currentAngle - p * Mathf.PI * 2 / this.armsNum;
						
						float vx2 = (float) System.Math.Cos(angle2);
						float vy2 = - (float) System.Math.Sin(angle2);
						
						var plasmaPool2 = Main.ROOT.levelManager.opponentPlasmaPool;
						
						Plasma plasma2 = plasmaPool2.create();
						plasma2.init(p_opponent.bulletCollideWith, p_opponent.x, p_opponent.y, vx2, vy2,
							plasma.bulletSkin,
							plasma.velocity,
							plasma.damages,
							plasma.collideRadius,
							plasma.fxImpactId
							);
					}
						
					FX_Sticky fx = Main.ROOT.levelManager.fxStickyPool.create();
					fx.init("FX_redimpactQuick", p_opponent, 0, 0);
					fx.z = Main.fxAdditiveDepth;
				} 
			}else {
				this.done = true;
			}
			
			this.durationCount ++;
			// The angle advances on every call, not only on firing ones: with a step of 0.01 and
			// an interval of 20, consecutive volleys are 0.2 rad apart.
			this.currentAngle += this.speedAngle;
			
		}
		
		
	}
}
