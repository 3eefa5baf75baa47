/*
 * Fires numShoot plasma bullets from an opponent ship at randomly jittered points around the
 * avatar. It acts only when the ship is alwaysHostile or the avatar collides with bullets;
 * otherwise it finishes immediately. While the ship's renderer is visible and the avatar is within
 * range, it shoots when frameCount is 0. Each shot adds a red impact effect stuck to the ship, and
 * a shootFrameInterval countdown follows. When out of range or not visible, it finishes directly
 * or after the optional actionOOR completes.
 */
using ZentaLix.DataS;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.fxs;
using Transcripted.ships;
using UnityEngine;

namespace Transcripted.scripting
{
	public class SpreadShoot : Action<OpponentShip> {
		private bulletConfSet plasma;
		private int numShoot;
		private int shootCount;
		private int shootFrameInterval;
		private int frameCount;
		private int spreadWidth;
		private int range;
		private Action<OpponentShip> actionOOR;
		
		public SpreadShoot(bulletConfSet p_plasma, int p_numShoot, int p_spreadWidth = 50, int p_shootFrameInterval = 0, int p_range = -1, Action<OpponentShip> p_actionOOR = null) : base("SPREAD_SHOOT") {
			plasma = p_plasma;
			numShoot = p_numShoot;
			shootCount = 0;
			shootFrameInterval = p_shootFrameInterval;
			frameCount = 0;
			spreadWidth = p_spreadWidth;
			// A range of -1 selects the default of 750 units.
			range = p_range == -1? 750: p_range;
			actionOOR = p_actionOOR;
		}
		
		public override void Do(OpponentShip p_opponent) {
			if (p_opponent.alwaysHostile || (Main.ROOT.avatar.collideWith & CollideType.BULLET) == CollideType.BULLET) {
				base.Do(p_opponent);
				
				// Compares squared distances to skip a square root: with range 750, the squared
				// distance must be below 562500.
				if(p_opponent.clip.go.renderer.isVisible && range*range > (Main.ROOT.avatar.x - p_opponent.x) * (Main.ROOT.avatar.x - p_opponent.x) + (Main.ROOT.avatar.y - p_opponent.y) * (Main.ROOT.avatar.y - p_opponent.y)){
					if (frameCount == 0) {
						// Aim point is the avatar shifted by a random amount between -spreadWidth
						// and +spreadWidth on each axis, expressed relative to the ship.
						float disX = Main.ROOT.avatar.x +spreadWidth - 2f* Random.value*spreadWidth - p_opponent.x;
						float disY = Main.ROOT.avatar.y +spreadWidth - 2f* Random.value*spreadWidth - p_opponent.y;
						
						Pool<Plasma> poolPlasma = Main.ROOT.levelManager.opponentPlasmaPool;
						Plasma opponentShoot = poolPlasma.create();
						
						FX_Sticky impactFx = Main.ROOT.levelManager.fxStickyPool.create();
						impactFx.init("FX_redimpactQuick", p_opponent, 0f, 0f);
						impactFx.z = Main.fxAdditiveDepth;
						
						
						opponentShoot.init(p_opponent.bulletCollideWith, p_opponent.x, p_opponent.y, disX, disY, plasma.bulletSkin, plasma.velocity, plasma.damages, plasma.collideRadius, plasma.fxImpactId);
						
						if (++shootCount >= numShoot) {
							done = true;
						}
						// After a shot with interval 3, the next three frames count 3→2→1→0 and
						// the shot after that fires on the fourth frame; interval 0 fires every
						// frame.
						frameCount = shootFrameInterval;
					}else {
						if (frameCount > 0) {
							frameCount--;
						}
					}
				} else {
					if (actionOOR == null) {
						done = true;
					}else {
						actionOOR.Do(p_opponent);
						if (actionOOR.isDone) {
							done = true;
						}
					}
				}
			} else {
				done = true;
			}
		}
		
		/// <summary>
		/// Resets both counters and the out-of-range action so the same instance can be run again.
		/// </summary>
		public override void init() {
			base.init();
			if(actionOOR != null){
				actionOOR.init();
			}
			shootCount = 0;
			frameCount = 0;
		}
	}
}
